/*
 * Implements a tool the player picks up in a minigame. Clicking the object selects it; it then
 * follows the mouse, probes a circle offset by positionForColl with radius sizeForColl, and
 * changes miniManager.health depending on where the probe lands. Items with streicheln act
 * continuously while the left button is held, and the others act once per click. Right-clicking,
 * pausing, or touching a Water-layer object after a second of holding deselects it, and an
 * unselected object snaps back to its starting position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Minigame_Gegenstände : MonoBehaviour
{
    public bool streicheln;
    public Collider2D[] goodColls;
    public Collider2D[] reallyGoodColls;
    private Vector2 oldPos;
    private Vector3 oldScale;
    private SpriteRenderer spriteR;
    public bool selected;
    public LayerMask layerForColl;
    public Vector3 positionForColl;
    public float sizeForColl;
    public Collider2D[] collsInArea;
    public bool goodArea;
    public bool bestArea;
    public Minigame_MouseMovement miniManager;
    public GameObject goodArePE;
    public GameObject bestArePE;
    public GameObject bestAreaOneShotPE;
    public SpriteRenderer sprite;
    public float timeAfterPickUp;

    // Start is called before the first frame update
    void Start()
    {
        // The start position and scale are stored so that deselecting and un-hovering can restore
        // them.
        oldPos = transform.position;
        oldScale = transform.localScale;
        spriteR = GetComponentInChildren<SpriteRenderer>();
        goodArePE.SetActive(false);
        bestArePE.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // While time is paused, the tool is dropped.
        if (Time.timeScale == 0)
        {
            selected = false;
        }

        if (selected)
        {
            timeAfterPickUp += Time.deltaTime;
            if (Input.GetKey(KeyCode.Mouse1))
            {
                selected = false;
            }

            // The effects are moved to the probe point before the object follows the mouse, so
            // they trail it by one frame.
            bestArePE.transform.position = transform.position + positionForColl;
            goodArePE.transform.position = transform.position + positionForColl;

            Vector2 newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = newPos;
            CheckForColls();
            if (Input.GetKey(KeyCode.Mouse0) && streicheln)
            {
                // These amounts apply every frame. At 60 frames per second, the best area adds
                // about 6 health a second and the good area 3, while touching anything else
                // removes 6.
                if (bestArea)
                {
                    miniManager.health += 0.1f;
                    bestArePE.SetActive(true);
                    goodArePE.SetActive(false);
                }
                else if(goodArea)
                {
                    miniManager.health += 0.05f;
                    bestArePE.SetActive(false);
                    goodArePE.SetActive(true);
                }
                else if (collsInArea.Length != 0 && !bestArea && !goodArea)
                {
                    miniManager.health -= 0.1f;
                }
            }
            else
            {
                bestArePE.SetActive(false);
                goodArePE.SetActive(false);
            }

            // For one-shot tools, a click gives +5 in the best area and +10 in the good area, each
            // with a particle burst destroyed after 2 s. A click over any other overlapped
            // collider costs 10 and flashes the sprite.
            if (Input.GetKeyDown(KeyCode.Mouse0) && !streicheln)
            {
                if (bestArea)
                {
                    miniManager.health += 5f;
                    Destroy(Instantiate(bestAreaOneShotPE, transform.position + positionForColl, Quaternion.identity), 2f);
                }
                else if(goodArea)
                {
                    miniManager.health += 10f;
                    Destroy(Instantiate(bestAreaOneShotPE, transform.position + positionForColl, Quaternion.identity), 2f);
                }
                else if (collsInArea.Length != 0 && !bestArea && !goodArea)
                {
                    miniManager.health -= 10f;
                    StartCoroutine(Damage());
                }
            }

            // With nothing under the probe, the tint goes back to white and both looping effects
            // stop.
            if(collsInArea.Length == 0)
            {
                spriteR.color = Color.white;
                bestArePE.SetActive(false);
                goodArePE.SetActive(false);
            }
        }
        else
        {
            // Unselected objects are pinned to their start position every frame.
            transform.position = oldPos;
            spriteR.color = Color.white;
            timeAfterPickUp = 0f;
        }
    }

    private void CheckForColls()
    {
        // Recomputed every frame while selected, so goodArea and bestArea describe only the
        // current probe.
        collsInArea = Physics2D.OverlapCircleAll(transform.position + positionForColl, sizeForColl, layerForColl);
        if (collsInArea.Length != 0)
        {
            // Colliders are checked in the order returned. A match with reallyGoodColls[0] ends
            // the scan as best; otherwise each collider overwrites the flags, so the last one
            // examined decides. For example, overlapping a good collider and then an unlisted one
            // ends red, with goodArea false.
            for (int i = 0; i < collsInArea.Length; i++)
            {
                // Only the first entry of reallyGoodColls is compared.
                if (reallyGoodColls.Length != 0)
                {
                    if(collsInArea[i].gameObject == reallyGoodColls[0].gameObject)
                    {
                        spriteR.color = Color.green;
                        bestArea = true;
                        break;
                    }
                }

                // A match further down goodColls turns the flags and tint back to good after
                // earlier entries in the list set them to red.
                foreach (Collider2D item in goodColls)
                {
                    if (collsInArea[i].gameObject == item.gameObject)
                    {
                        spriteR.color = Color.green;
                        goodArea = true;
                        bestArea = false;
                        break;
                    }
                    else
                    {
                        goodArea = false;
                        bestArea = false;                    
                        spriteR.color = Color.red;
                    }
                }

                // With no good colliders configured, anything overlapped that is not the best
                // target counts as a miss.
                if (goodColls.Length == 0)
                {
                    goodArea = false;
                    bestArea = false;
                    spriteR.color = Color.red;
                }
            }
        }
        else
        {
            goodArea = false; 
            bestArea = false;
        }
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

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Water"))
        {
            // Within the first second after pick-up, entering a Water-layer object does not drop
            // the tool. After that, both objects are deselected, and the other object must carry
            // this component.
            if (timeAfterPickUp >= 1)
            {
                collision.GetComponent<Minigame_Gegenstände>().selected = false;
                selected = false;
            }
        }
    }

    private void OnMouseDown()
    {
        if (!selected)
        {
            selected = true;
        }
    }

    private void OnMouseDrag()
    {
        
    }

    private void OnMouseUp()
    {
    }

    private void OnMouseOver()
    {
        // Hovering sets a fixed 0.3 scale; it is undone on exit only while unselected.
        if(!selected)
        {
            transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        }
    }

    private void OnMouseExit()
    {
        if (!selected)
        {
            transform.localScale = oldScale;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Draws the probe circle in the editor.
        Gizmos.DrawWireSphere(transform.position + positionForColl, sizeForColl);
    }
}
