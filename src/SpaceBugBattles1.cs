/*
 * Runs a four-phase enemy battle. Space bugs spawn in batches for the whole scene while Update
 * steps through the phases: three rows of cyclopes, then twelve squid, then one donut, then two
 * donuts. A phase ends when its spawner has finished and no clone of its enemy remains, found by
 * the "(Clone)" suffix Unity adds to instantiated objects. After the last phase, sceneEnd stops
 * the bug spawner and every Enemy-tagged object is sent Damage 100.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceBugBattles1 : MonoBehaviour
{
    public GameObject spaceBug1;
    public GameObject spaceBug2;
    public GameObject cyclops1;
    public GameObject cyclops2;
    public GameObject squid;
    public GameObject donut;
    public Vector3[] spawnPoints;

    private bool phase1 = true;
    private bool phase2;
    private bool phase3;
    private bool phase4;
    private bool sceneEnd;
    // A phase's spawner is still running, so its phase is not over yet.
    private bool spawning;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("SpawnSpaceBug");
        StartCoroutine("SpawnAllCyclopes");
    }

    // Update is called once per frame
    void Update()
    {
        if (phase1)
        {
            // The spawning flag keeps this check from passing in the gaps between cyclops rows,
            // when no cyclops may be on screen yet.
            if (!spawning && !GameObject.Find("Cyclops1(Clone)") && !GameObject.Find("Cyclops2(Clone)"))
            {
                phase1 = false;
                phase2 = true;
                StartCoroutine("SpawnAllSquid");
            }
        } else if (phase2)
        {
            if (!spawning && !GameObject.Find("Squid(Clone)"))
            {
                phase2 = false;
                phase3 = true;
                SpawnDonuts(1);
            }
        } else if (phase3)
        {
            // Donuts are spawned in one call, so no spawning check is needed.
            if (!GameObject.Find("Donut(Clone)"))
            {
                phase3 = false;
                phase4 = true;
                SpawnDonuts(2);
            }
        } else if (phase4)
        {
            if (!GameObject.Find("Donut(Clone)"))
            {
                phase4 = false;
                sceneEnd = true;
                killAll();
            }
        }
    }

    IEnumerator SpawnSpaceBug()
    {
        while (!sceneEnd)
        {
            yield return new WaitForSeconds(Random.Range(3f, 4f));
            // The int overload excludes the maximum: 2 to 4 bugs per batch, all spawned in the
            // same frame above the view.
            float spaceBugNumber = Random.Range(2, 5);
            for(int i = 0; i<spaceBugNumber; i++)
            {
                // Stops in the middle of a batch once the scene has ended.
                if (!sceneEnd)
                {
                    Vector2 aSpawnPoint1 = new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(2f, 6f));
                    Instantiate(spaceBug1, aSpawnPoint1, Quaternion.identity);
                }
            }
        }
    }

    IEnumerator SpawnAllCyclopes()
    {
        spawning = true;
        for (int j = 0; j < 3; j++)
        {
            // Each row has about an even chance of being cyclops1 or cyclops2.
            if (Random.Range(0f, 100f) > 50)
            {
                // Row j is raised by j * 0.5: rows sit at offsets 0, 0.5 and 1.
                SpawnCyclopes(cyclops1, j * .5f);
            }
            else
            {
                SpawnCyclopes(cyclops2, j * .5f);
            }
            yield return new WaitForSeconds(4f);
        }
        spawning = false;
    }

    void SpawnCyclopes(GameObject enemyToSpawn, float modifier)
    {
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            Vector3 spawnPoint = spawnPoints[i];
            spawnPoint.y += modifier;

            foreach (Transform aChild in Instantiate(enemyToSpawn, spawnPoint, Quaternion.identity).transform)
            {
                // Children of spawn point i get a wait time of 0.75 * i, so point 0 gets 0 and
                // point 2 gets 1.5; SendMessage logs an error for any child without a SetWaitTime
                // handler.
                aChild.gameObject.SendMessage("SetWaitTime", (.75f * i));
            }
        }
    }

    IEnumerator SpawnAllSquid()
    {
        spawning = true;
        for (int i = 0; i < 12; i++)
        {
            SpawnSquid(Random.Range(-1.15f, 1.15f), Random.Range(1.35f, 1.45f));
            // The gap shrinks by 0.01 seconds per squid: 2.5 seconds after the first, 2.39 after
            // the twelfth.
            yield return new WaitForSeconds(2.5f - (.01f * i));
        }
        spawning = false;
    }

    void SpawnSquid(float x, float y)
    {
        Instantiate(squid, new Vector2(x, y), Quaternion.identity);
    }

    void SpawnDonuts(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Instantiate(donut, new Vector2(Random.Range(-1.2f, 1.2f), Random.Range(-.1f, 1f)), Quaternion.identity);
        }
    }

    void killAll()
    {
        var allEnemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (var enemy in allEnemies)
        {
            // Sends Damage with the float 100 to every Enemy-tagged object that exists at this
            // moment.
            enemy.SendMessage("Damage", 100f);
        }
    }
}
