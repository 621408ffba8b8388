using UnityEngine;

/// <summary>
/// Holds no behaviour, since both Unity callbacks are empty.
/// </summary>
public class Selfdestruction : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
