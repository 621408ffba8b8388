/*
 * Drives a wandering cat on a Rigidbody2D. Every few seconds it picks a straight-line heading and
 * walks it each frame, casting short rays along that heading to fall asleep on one layer or start
 * scratching on another. Sleeping, scratching and petting all go through the ShowEmoji coroutine,
 * whose showEmote flag freezes Update until the emote ends. A sleep or scratch also sets
 * scratched, which blocks new probes until scratchedTimer runs out. FollowHuman toggles a mode in
 * which the cat heads straight for the tagged player instead of wandering.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cat_Movement : MonoBehaviour
{
    public string catName;
    public int costs;
    public float movementSpeedMax = 5f;
    public LayerMask collisionLayer;
    public LayerMask scratchLayer;
    public LayerMask sleepLayer;
    /// <summary>
    /// Never assigned, so it stays 0 and each frame's speed is drawn from 0 up to movementSpeedMax.
    /// </summary>
    private float movementSpeedMin;
    /// <summary>
    /// These bounds only feed the random magnitude in GetNextPos; movement uses the normalized
    /// vector, so they decide the sign of the heading, not a target point.
    /// </summary>
    private float minPosX = -20f;
    private float maxPosX = 23f;
    private float minPosY = -21f;
    private float maxPosY = 10f;
    private float x;
    private float y;
    /// <summary>
    /// Seconds left before a new heading is chosen; because it starts at 0, the first Update picks
    /// one.
    /// </summary>
    private float zeit;
    private float minZeit = 5f;
    private float maxZeit = 10f;
    /// <summary>
    /// Cooldown in seconds after sleeping or scratching, during which CheckForScratchAction does
    /// nothing.
    /// </summary>
    public float waitForScratchRate = 10f;
    private float scratchDistance = 0.5f;

    private Vector2 nextPos;
    private Animator anim;
    private Rigidbody2D rb;
    private bool showEmote;

    public bool scratched;
    public GameObject hearthEmote;
    public float scratchedTimer;
    [HideInInspector]
    public bool followHuman;
    private GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        catName = transform.name;
        anim = GetComponentInChildren<Animator>();
        rb = GetComponent<Rigidbody2D>();
        scratchedTimer = waitForScratchRate;
        scratched = false;
        player = GameObject.FindGameObjectWithTag("Player");
        gameObject.layer = LayerMask.NameToLayer("Cat");
    }

    // Update is called once per frame
    void Update()
    {
        // While an emote coroutine runs, the cat neither moves nor counts down any timer.
        if (showEmote) return;

        if (followHuman)
        {
            MoveToPlayer();
            return;
        }

        if(zeit <= 0)
        {
            zeit = Random.Range(minZeit, maxZeit);
            GetNextPos();
        }
        zeit -= Time.deltaTime;

        if(scratched)
        {
            // The cooldown only runs on frames that reach this point, so time spent in an emote or
            // following the player does not count toward it.
            scratchedTimer -= Time.deltaTime;
            if(scratchedTimer <= 0)
            {
                scratched = false;
                scratchedTimer = waitForScratchRate;
            }
        }

        MoveRandom();
        HandleAnimation(nextPos.x, nextPos.y);

        CheckForScratchAction();
    }

    private void GetNextPos()
    {
        // The int overload excludes the upper bound, so this yields 0, 1 or 2: a horizontal
        // heading, a vertical heading, or standing still.
        float randomValue = Random.Range(0, 3);

        if (randomValue == 0)
        {
            // For example, x = -12 gives a heading of (-1, 0) once normalized, so the cat walks
            // left.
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
            // A zero vector normalizes to zero, so the cat stays put and HandleAnimation picks
            // WalkNone.
            x = 0;
            y = 0;
        }

        nextPos = new Vector2(x, y);
    }

    private void MoveRandom()
    {
        float moveX = Random.Range(movementSpeedMin, movementSpeedMax);
        // The step is scaled by Time.fixedDeltaTime rather than the frame time; with speed 5 and a
        // 0.02 s step, the cat moves at most 0.1 units per frame.
        rb.MovePosition(rb.position + nextPos.normalized * moveX * Time.fixedDeltaTime);
    }

    private void MoveToPlayer()
    {
        float moveX = Random.Range(movementSpeedMin, movementSpeedMax);
        // This local offset to the player shadows the field, so the wandering heading is kept for
        // when following stops. A diagonal offset sets both a horizontal and a vertical walk flag.
        Vector2 nextPos = new Vector2(player.transform.position.x, player.transform.position.y) - rb.position;
        rb.MovePosition(rb.position + nextPos.normalized * moveX * Time.fixedDeltaTime);
        HandleAnimation(nextPos.x, nextPos.y);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Shifts 1 by the other object's layer index and tests that bit in the mask, so only
        // layers ticked in collisionLayer turn the cat.
        if (((collisionLayer.value & (1 << collision.transform.gameObject.layer))) > 0)
        {
            GetNextPos();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Any solid collision, whatever its layer, re-rolls the heading, which may come out as the
        // same direction again.
        GetNextPos();
    }

    private void CheckForScratchAction()
    {
        if(scratched)
        {
            return;
        }
        Debug.DrawRay(transform.position, nextPos.normalized * 0.1f, Color.green);
        // The sleep probe reaches 0.1 units and the scratch probe reaches scratchDistance
        // (0.5). Both can hit in the same frame.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, nextPos.normalized, 0.1f, sleepLayer);
        // Sleeping clears the walk flags and raises Sleep, then ShowEmoji freezes the cat for 6
        // seconds.
        if (hit.collider != null)
        {
            rb.velocity = Vector2.zero;
            SetEverythingOff();
            anim.SetBool("Sleep", true);
            StartCoroutine(ShowEmoji("Sleep", 6f, null));
            // Setting scratched blocks both probes on later frames until the cooldown expires, but
            // the scratch probe below still runs this frame.
            scratched = true;
        }

        Debug.DrawRay(transform.position, nextPos.normalized * scratchDistance, Color.black);
        RaycastHit2D hit2 = Physics2D.Raycast(transform.position, nextPos.normalized, scratchDistance, scratchLayer);
        if (hit2.collider != null)
        {
            rb.velocity = Vector2.zero;
            // Sratch stays true after the 2 s emote ends and is only cleared by GiveLove.
            anim.SetBool("Sratch", true);
            StartCoroutine(ShowEmoji("Scratch", 2f, null));
            scratched = true;
        }
    }

    public void GiveLove()
    {
        anim.SetBool("Sratch", false);
        // The cat heart is handed to ShowEmoji, which destroys it after 2 s; the player heart is
        // parented to the player so it follows them, and it is destroyed on its own 2 s timer.
        GameObject catHearth = Instantiate(hearthEmote, new Vector2(transform.position.x, transform.position.y + 4.5f), Quaternion.identity);
        GameObject playerHearth = Instantiate(hearthEmote, new Vector2(player.transform.position.x, player.transform.position.y + 9.5f), Quaternion.identity);
        playerHearth.transform.SetParent(player.transform);
        Destroy(playerHearth, 2f);
        StartCoroutine(ShowEmoji("Hearth", 2f, catHearth));
        // Forces a fresh heading on the next frame in which Update gets past the emote check.
        zeit = 0;
    }

    public void FollowHuman()
    {
        if(followHuman)
        {
            followHuman = false;
            return;
        }
        followHuman = true;
    }

    private void OnEnable()
    {
        // Hiding the cat, as furniture does, stops a running ShowEmoji, so a cat shown again is
        // not left frozen.
        showEmote = false;
    }

    private IEnumerator ShowEmoji(string whichEmote, float howLong, GameObject destroyEmote)
    {
        // The animator flag and showEmote both stay set for howLong seconds; disabling the object
        // stops the coroutine before it can reset them.
        showEmote = true;
        anim.SetBool(whichEmote, true);

        yield return new WaitForSeconds(howLong);
        if(destroyEmote != null)
        {
            Destroy(destroyEmote);
        }
        anim.SetBool(whichEmote, false);
        showEmote = false;
    }

    private void HandleAnimation(float horizontal, float vertical)
    {
        // Exact zero on both axes means no heading; otherwise one flag is set for each nonzero
        // axis.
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

    /// <summary>
    /// Resets all five walk flags; WalkUp and WalkDown are cleared twice, which changes nothing.
    /// </summary>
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
