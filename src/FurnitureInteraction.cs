/*
 * Lets a piece of furniture hold one cat at a time. When a tagged cat enters the trigger and an
 * override controller named after that cat and this furniture exists, the cat is hidden and
 * parented here while the furniture plays its "In" animation. Update counts the stay down, hands
 * the cat back once the countdown reaches wannRausTimer, and frees the furniture for another cat
 * when it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FurnitureInteraction : MonoBehaviour
{
    public bool besetzt;
    public GameObject activeCat;
    public float besetztTimer;
    public float wannRausTimer;
    public float besetztTimerCD;
    public bool ausgelöst;

    public Animator anim;
    public AnimatorOverrideController[] animOverrideCtrl;

    void Awake()
    {
        // Fetched in Awake because OnEnable, which runs before Start, already uses it.
        anim = GetComponentInChildren<Animator>();
    }

    private void OnEnable()
    {
        anim.SetBool("In", false);
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(besetzt)
        {
            besetztTimerCD -= Time.deltaTime;
            // ausgelöst makes the release start only once. For example, with besetztTimer 10 and
            // wannRausTimer 3, the cat reappears about 7.6 s after entering, while new cats are
            // refused until 10 s have passed.
            if (besetztTimerCD <= wannRausTimer && activeCat != null && !ausgelöst)
            {
                ausgelöst = true;
                StartCoroutine(EnableCatLate(0.6f));
            }

            if (besetztTimerCD <= 0)
            {
                ausgelöst = false;
                besetzt = false;
            }
        }
    }

    private IEnumerator EnableCatLate(float howLong)
    {
        // The furniture animation is switched off 0.6 s before the cat reappears and is
        // unparented.
        anim.SetBool("In", false);

        yield return new WaitForSeconds(howLong);
        activeCat.gameObject.transform.SetParent(null);
        activeCat.gameObject.SetActive(true);
        activeCat = null; 
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (besetzt)
        {
            return;
        }

        if (collision.tag == "Cat")
        {
            activeCat = collision.gameObject;
            for (int i = 0; i < animOverrideCtrl.Length; i++)
            {
                // Names are compared with and without the "(Clone)" suffix on either the cat or
                // the furniture, so spawned copies match the same controller. If nothing matches,
                // the cat stays active and the furniture stays free.
                if(animOverrideCtrl[i].name == activeCat.gameObject.GetComponent<Cat_Movement>().catName + "_" + transform.name || 
                    animOverrideCtrl[i].name == activeCat.gameObject.GetComponent<Cat_Movement>().catName + "(Clone)" + "_" + transform.name ||
                    animOverrideCtrl[i].name == activeCat.gameObject.GetComponent<Cat_Movement>().catName + "_" + transform.name + "(Clone)" ||
                    animOverrideCtrl[i].name == activeCat.gameObject.GetComponent<Cat_Movement>().catName + "(Clone)" + "_" + transform.name + "(Clone)")
                {
                    anim.runtimeAnimatorController = animOverrideCtrl[i];
                    besetztTimerCD = besetztTimer;
                    besetzt = true;
                    anim.SetBool("In", true);
                    activeCat.gameObject.SetActive(false);
                    activeCat.gameObject.transform.SetParent(transform);
                    return;
                }
            }
        }
    }
}
