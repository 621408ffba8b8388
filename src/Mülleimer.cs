/*
 * Acts as a trash bin that is switched off at start. Once enabled, it removes everything on
 * collisionLayer within 2 units and refunds the FurnitureObj or Cat_Movement costs to
 * ShopManager.money.
 */
using UnityEngine;

public class Mülleimer : MonoBehaviour
{
    public LayerMask collisionLayer;
    public Collider2D[] coll;

    private GameManager gm;
    private ShopManager shopManager;
    private ClickManager clickManager;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        clickManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ClickManager>();
        shopManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ShopManager>();

        // Deactivated only after the managers are cached, so they are ready whenever the bin is
        // enabled again.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        coll = Physics2D.OverlapCircleAll(transform.position, 2f, collisionLayer);

        if(coll.Length != 0)
        {
            foreach (Collider2D item in coll)
            {

                if(item.GetComponent<FurnitureObj>() != null)
                {
                    shopManager.money += item.GetComponent<FurnitureObj>().costs;
                }

                if (item.GetComponent<Cat_Movement>() != null)
                {
                    shopManager.money += item.GetComponent<Cat_Movement>().costs;
                }

                // SetActive(false) does not stop this loop, so every collider found in this check
                // is refunded and destroyed; an object carrying both components is refunded twice.
                Destroy(item.gameObject);
                shopManager.ShowNewScore();
                gameObject.SetActive(false);
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, 2f);
    }
}
