/*
 * Shows the minigame's health as a fill bar and as a star that slides from x = -7.5 to 7.5 as
 * health / maxHealth goes from 0 to 1. Once health reaches 100, the score is paid out and the end
 * menu opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class Minigame_MouseMovement : MonoBehaviour
{
    public int score = 25;
    public float health;
    public float maxHealth;
    public Image healthBarImage;
    public GameObject star;
    public GameObject starPartikel;
    public float lastPos;
    private GameManager gm;
    private ShopManager shopManager;
    private bool gestorben;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        shopManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ShopManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // The check runs before the star is moved, against the x stored last frame, so the
        // particles show on the frame after a move.
        if(lastPos != star.transform.position.x)
        {
            starPartikel.SetActive(true);
            lastPos = star.transform.position.x;
        }
        else
        {
            starPartikel.SetActive(false);
        }
        // Lerp clamps its factor: health 50 of maxHealth 100 puts the star at x = 0, and any
        // health above maxHealth keeps it at 7.5.
        star.transform.position = Vector2.Lerp(new Vector2(-7.5f, star.transform.position.y), new Vector2(7.5f, star.transform.position.y), health / maxHealth);
        healthBarImage.fillAmount = Mathf.Clamp(health / maxHealth, 0f, 1f);

        // The win threshold is a fixed 100, independent of maxHealth; gestorben limits the payout
        // to once.
        if (health >= 100 && !gestorben)
        {
            gestorben = true;
            gm.scoreTxtMiniGame2.text = score.ToString();
            shopManager.money += score;
            gm.EnableOneMenu("UI_MiniGameWaschen");
        }

        if (health <= 0)
        {
            health = 0;
        }
    }
}
