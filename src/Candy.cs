using UnityEngine;

public class Candy : MonoBehaviour
{
    public float degreesPerSecond = 16f;
    public bool candy;
    public int score;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Items that fall below y = -7 are destroyed, so missed items don't pile up.
        if (transform.position.y <= -7f)
        {
            Destroy(this.gameObject);
        }
        transform.Rotate(new Vector3(0f, 0f, degreesPerSecond) * Time.deltaTime);
    }
}
