/*
 * Spawns random copies of its own child objects at random points inside its BoxCollider2D's
 * rectangle: five at Start, then batches whenever a randomly reset countdown runs out. While
 * extremeMode is on, a second countdown raises the batch limit howMuchToSpawn by one at growing
 * intervals until it passes 8.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    [SerializeField]
    private BoxCollider2D coll;
    private Vector2 cubeSize;
    private Vector2 cubeCenter;
    public List<GameObject> allItems = new List<GameObject>();

    public float spawnTimer;
    public float spawnTimerCD;

    public int howMuchToSpawn;

    public bool extremeMode = true;
    public float extremeTimer = 5;
    private float extremeTimerCD;
    private void Awake()
    {
        coll = GetComponent<BoxCollider2D>();
        Transform objectTransform = coll.GetComponent<Transform>(); //assign the object with collider to objectTransform
        // Center is the transform position and size is the collider size times local scale, so
        // collider offset, rotation and parent scale are not taken into account.
        cubeCenter = objectTransform.position;
        cubeSize.x = objectTransform.localScale.x * coll.size.x;
        cubeSize.y = objectTransform.localScale.y * coll.size.y;

        // The children serve as templates; at least one is needed for the random picks.
        foreach (Transform child in transform)
        {
            allItems.Add(child.gameObject);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        spawnTimerCD = spawnTimer;

        for (int i = 0; i < 5; i++)
        {
            GameObject spawn = Instantiate(allItems[Random.Range(0, allItems.Count)], GetRandomPosition(), Quaternion.identity);
            spawn.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // extremeTimerCD starts at 0, so the very first frame triggers a step. With extremeTimer
        // at 5, later steps come 6, 7, 8 and more seconds apart, each adding one to
        // howMuchToSpawn. Extreme mode ends once the limit exceeds 8.
        if (extremeMode)
        {
            extremeTimerCD -= Time.deltaTime;
        }
        if(extremeTimerCD <= 0 && extremeMode)
        {
            extremeTimer++;
            extremeTimerCD = extremeTimer;
            howMuchToSpawn++;

            if(howMuchToSpawn > 8)
            {
                extremeMode = false;
            }
        }
        spawnTimerCD -= Time.deltaTime;
        if (spawnTimerCD <= 0)
        {
            // The bound is drawn again on every pass, so the loop stops at the first pass whose
            // draw is not above i. With howMuchToSpawn at 0 or 1, nothing spawns.
            for (int i = 0; i < Random.Range(0,howMuchToSpawn); i++)
            {
                GameObject spawn = Instantiate(allItems[Random.Range(0, allItems.Count)], GetRandomPosition(), Quaternion.identity);
                spawn.SetActive(true);
            }
                // The next wait is a random float between 0 and spawnTimer.
                spawnTimerCD = Random.Range(0, spawnTimer);
        }
    }
    private Vector2 GetRandomPosition()
    {
        //Generates a Random Position inside the collider's area. 
        Vector2 randomPosition = new Vector2(Random.Range(-cubeSize.x / 2, cubeSize.x / 2), Random.Range(-cubeSize.y / 2, cubeSize.y / 2));

        //offsets to the current object position
        return cubeCenter + randomPosition;
    }
}
