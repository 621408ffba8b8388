/*
 * Moves a customer with the same wander rules as the cat. It takes a random straight heading every
 * 5 to 10 seconds, re-rolls it on any collision or on a trigger in collisionLayer, and sets one
 * walk animation flag per moving axis. Each customer lives for a random time taken from
 * KundenManager's range, then adds its wievielMoneyspendetSie amount to ShopManager.money and
 * destroys itself.
 */
using UnityEngine;

public class Kunde_Movement : MonoBehaviour
{
    public int wievielMoneyspendetSie;
    public float movementSpeedMax = 5f;
    public LayerMask collisionLayer;
    /// <summary>
    /// Never assigned, so the per-frame speed ranges from 0 to movementSpeedMax.
    /// </summary>
    private float movementSpeedMin;
    private float minPosX = -20f;
    private float maxPosX = 23f;
    private float minPosY = -21f;
    private float maxPosY = 10f;
    private float x;
    private float y;
    private float zeit;
    private float minZeit = 5f;
    private float maxZeit = 10f;

    private Vector2 nextPos;
    private Animator anim;
    private Rigidbody2D rb;
    public float aliveTimer;
    private ShopManager shopManager;
    private KundenManager kundenManager;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponentInChildren<Animator>();
        rb = GetComponent<Rigidbody2D>();
        shopManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ShopManager>();
        kundenManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<KundenManager>();
        // Start runs after KundenManager has written aliveTimer right after Instantiate, so this
        // roll from the same range replaces that value.
        aliveTimer = Random.Range(kundenManager.minAliveTime, kundenManager.maxAliveTime);

        foreach (Transform child in transform) //Sind die einzelnen Accecoirs
        {
            // Every direct child whose own Animator is not the one found above is destroyed,
            // including children with no Animator at all, since null differs from anim.
            if (child.GetComponent<Animator>() != anim) //also alle anderen als den Cat_move Animator
            {
                Destroy(child.gameObject);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        aliveTimer -= Time.deltaTime;
        // Destroy takes effect at the end of the frame, so the movement code below still runs
        // once; the money is added only once because Update is not called on a destroyed object.
        if (aliveTimer < 0)
        {
            shopManager.money += wievielMoneyspendetSie;
            Destroy(this.gameObject);
        }



        if (zeit <= 0)
        {
            zeit = Random.Range(minZeit, maxZeit);
            GetNextPos();
        }
        zeit -= Time.deltaTime;

        MoveRandom();
        HandleAnimation(nextPos.x, nextPos.y);
    }

    private void GetNextPos()
    {
        // Yields 0, 1 or 2; only the sign of the random x or y matters, because MoveRandom
        // normalizes nextPos.
        float randomValue = Random.Range(0, 3);

        if (randomValue == 0)
        {
            x = Random.Range(minPosX, maxPosX);
            y = 0;
        }
        else if (randomValue == 1)
        {
            y = Random.Range(minPosY, maxPosY);
            x = 0;
        }
        else if (randomValue == 2)
        {
            x = 0;
            y = 0;
        }

        nextPos = new Vector2(x, y);
    }

    private void MoveRandom()
    {
        float moveX = Random.Range(movementSpeedMin, movementSpeedMax);
        // The step is speed times Time.fixedDeltaTime; a zero heading leaves the customer in
        // place.
        rb.MovePosition(rb.position + nextPos.normalized * moveX * Time.fixedDeltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only layers ticked in collisionLayer re-roll the heading on a trigger.
        if (((collisionLayer.value & (1 << collision.transform.gameObject.layer))) > 0)
        {
            GetNextPos();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        GetNextPos();
    }

    private void HandleAnimation(float horizontal, float vertical)
    {
        if (vertical == 0 && horizontal == 0)
        {
            SetEverythingOff();
            anim.SetBool("WalkNone", true);
            return;
        }

        SetEverythingOff();

        if (horizontal > 0)
        {
            anim.SetBool("WalkRight", true);

        }

        if (horizontal < 0)
        {
            anim.SetBool("WalkLeft", true);
        }

        if (vertical > 0)
        {
            anim.SetBool("WalkUp", true);
        }

        if (vertical < 0)
        {
            anim.SetBool("WalkDown", true);
        }
    }

    private void SetEverythingOff()
    {
        anim.SetBool("WalkUp", false);
        anim.SetBool("WalkDown", false);
        anim.SetBool("WalkLeft", false);
        anim.SetBool("WalkRight", false);

        anim.SetBool("WalkUp", false);
        anim.SetBool("WalkDown", false);
        anim.SetBool("WalkNone", false);
    }
}
