/*
 * Spawns customers while scene build index 1 is active. The children of allItemsOverview serve as
 * templates, and each time the countdown expires, spawnRate random clones appear at (-6, 8.5), are
 * registered in GameManager.allActiveCatsItems and are switched on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class KundenManager : MonoBehaviour
{
    public float spawnRate = 1;
    public float spawnTimerCD;
    public float spawnTimer = 120f;
    public float minAliveTime = 60;
    public float maxAliveTime = 120;
    public bool gespawnt;
    List<GameObject> allItems = new List<GameObject>();
    public GameObject allItemsOverview;

    private GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        // The first wave comes after 15 seconds, and each later wave every spawnTimer seconds.
        spawnTimerCD = 15f;

        foreach(Transform child in allItemsOverview.transform)
        {
            allItems.Add(child.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(SceneManager.GetActiveScene().buildIndex != 1)
        {
            return;
        }

        spawnTimerCD -= Time.deltaTime;
        if(spawnTimerCD <= 0)
        {
            // spawnRate is a float, so a value of 2.5 spawns three customers (i = 0, 1, 2).
            for (int i = 0; i < spawnRate; i++)
            {
                GameObject item = Instantiate(allItems[Random.Range(0, allItems.Count)], new Vector2(-6f, 8.5f), Quaternion.identity);
                item.GetComponent<Kunde_Movement>().aliveTimer = Random.Range(minAliveTime, maxAliveTime);
                if (!gm.allActiveCatsItems.Contains(item))
                {
                    gm.allActiveCatsItems.Add(item);
                }
                // Activation covers the case where the template was inactive, since a clone copies
                // that state.
                item.SetActive(true);
            }
            spawnTimerCD = spawnTimer;
        }
    }
}
