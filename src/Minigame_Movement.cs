/*
 * Controls the player in a catch minigame. The horizontal input axis moves a Rigidbody2D left and
 * right within x = -8 to 8; triggers tagged Candy raise the score, and triggers tagged NotCandy
 * change health. When health reaches zero, the score is paid into ShopManager.money once and the
 * end menu opens. Input is read in Update and applied in FixedUpdate through movementDir.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Minigame_Movement : MonoBehaviour
{
    public int score;
    public float health;
    public float movementSpeed;
    private Vector2 movementDir;
    private Rigidbody2D rb;
    private Animator anim;
    private SpriteRenderer sprite;
    public Text scoreTxt;
    public Text healthTxt;
    public Text aliveTimerTxt;
    public GameObject canvas;

    private float minX = -8f;
    private float maxX = 8f;
    private GameManager gm;
    private ShopManager shopManager;
    public bool gestorben;
    private float aliveTimer;
    public GameObject positivPE;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        shopManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ShopManager>();
        // Puts the starting score on the end menu text before any points are earned.
        gm.scoreTxtMiniGame1.text = score.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        scoreTxt.text = score.ToString();
        healthTxt.text = health.ToString();
        // Counts time survived upward; the display is rounded to whole seconds.
        aliveTimer += Time.deltaTime;
        aliveTimerTxt.text = Mathf.RoundToInt(aliveTimer).ToString();

        if (health <= 0)
        {
            // gestorben limits the payout to a single frame; movement and pickups keep working
            // afterwards.
            if (!gestorben)
            {
                gestorben = true;
                gm.scoreTxtMiniGame1.text = score.ToString();
                shopManager.money += score;
                gm.EnableOneMenu("UI_MiniGameSammeln");
            }
        }

        float horizontal = Input.GetAxis("Horizontal"); //horizontal ist A und D // vertical W und S
        movementDir = new Vector2(horizontal, 0f);

        // Clamps x to the range, keeping y and setting z to 0.
        if(transform.position.x >= maxX)
        {
            transform.position = new Vector3(maxX, transform.position.y, 0f);
        }

        if(transform.position.x <= minX)
        {
            transform.position = new Vector3(minX, transform.position.y, 0f);
        }
    }

    private void FixedUpdate()
    {
        // Axis values between -1 and 1 normalize to -1, 0 or 1, so an input of 0.3 moves at the
        // same speed as full input.
        rb.MovePosition(rb.position + movementDir.normalized * movementSpeed * Time.fixedDeltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Candy")
        {
            StartCoroutine(Eat());
            score += collision.GetComponent<Candy>().score;
        }

        if (collision.tag == "NotCandy")
        {
            StartCoroutine(Damage());
            // Health changes by the object's Candy.score, whatever its sign.
            health += collision.GetComponent<Candy>().score;
        }

        // Every trigger entered is destroyed, whatever its tag.
        Destroy(collision.gameObject);
    }

    private IEnumerator Eat()
    {
        Destroy(Instantiate(positivPE, transform.position, Quaternion.identity), 1f);
        anim.SetBool("eat", true);
        yield return new WaitForSeconds(1f);
        anim.SetBool("eat", false);
    }

    private IEnumerator Damage()
    {
        sprite.color = Color.red;
        yield return new WaitForSeconds(0.2f);
        sprite.color = Color.white;
        yield return new WaitForSeconds(0.2f);
        sprite.color = Color.red;
        yield return new WaitForSeconds(0.2f);
        sprite.color = Color.white;

    }
}
