using UnityEngine;

/// <summary>
/// A bought item or piece of furniture. After ChangePosition it follows the mouse until the left
/// button goes down, and stays there.
/// </summary>
public class FurnitureObj : MonoBehaviour
{
    public int costs;
    public bool changePosition;

    public void ChangePosition()
    {
        changePosition = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (changePosition)
        {
            Vector2 newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = newPos;
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                changePosition = false;
            }
        }
    }
}
