/*
 * Spawns suns and enemies on a timeline set up as parallel inspector lists. Each frame,
 * currentTime is set to Time.time. For each timeline, the first entry whose time has passed is
 * spawned and removed from all of its lists, so at most one sun and one enemy appear per frame and
 * the lists shrink until empty. The times need not be sorted, because the first due entry is
 * picked.
 */
using System.Collections.Generic;
using UnityEngine;

public class StarField : MonoBehaviour
{
    /// <summary>
    /// Parallel to startsToSpawn: the same index is the same sun, so the lists must be the same
    /// length.
    /// </summary>
    public List<float> starSpawnTimes;
    public List<string> startsToSpawn;
    public GameObject smallSun;
    public GameObject bigSun;

    /// <summary>
    /// Parallel to enemiesToSpawn and enemySpawnLocations; each index must exist in all three.
    /// </summary>
    public List<float> enemySpawnTimes;
    public List<string> enemiesToSpawn;
    public List<Vector2> enemySpawnLocations;
    public GameObject caterpillerLeft;
    public GameObject caterpillerRight;
    public GameObject cyclops1;
    public GameObject cyclops2;
    public GameObject cydrill;
    public GameObject cydrills;

    private float currentTime;
    // Start is called before the first frame update
    void Start()
    {
        // Time.time counts seconds from game start, not from this object's creation, so spawn
        // times are absolute game times.
        currentTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        currentTime = Time.time;
        SpawnSuns();
        SpawnEnemies();
    }

    void SpawnSuns()
    {
        int index = CheckTime(starSpawnTimes);
        if (index > -1)
        {
            // Removing from starSpawnTimes does not shift startsToSpawn, so the same index still
            // reads the matching name before it is removed.
            starSpawnTimes.RemoveAt(index);
            SpawnSun(startsToSpawn[index]);
            startsToSpawn.RemoveAt(index);
        }
    }

    int CheckTime(List<float> spawnTimes)
    {
        // Returns the first due index, or -1 if none is due or the list is empty; for example,
        // times [5, 2] at time 3 return 1.
        for (int i = 0; i < spawnTimes.Count; i++)
        {
            if (spawnTimes[i] <= currentTime)
            {
                return i;
            }
        }
        return -1;
    }

    void SpawnSun(string name)
    {
        // Any name other than "small" spawns a big sun.
        if ("small" == name)
        {
            Instantiate(smallSun, new Vector3(Random.Range(-1.6f, 1.6f), Random.Range(1.45f, 1.6f), 0), Quaternion.identity);
        } else
        {
            Instantiate(bigSun, new Vector3(Random.Range(-1.6f, 1.6f), Random.Range(1.6f, 1.7f), 0), Quaternion.identity);
        }
    }

    void SpawnEnemies()
    {
        int index = CheckTime(enemySpawnTimes);

        if (index > -1)
        {
            // A name that matches no case spawns nothing, but the cleanup below still removes its
            // entry.
            switch (enemiesToSpawn[index])
            {
                case "cyclops1":
                case "cyclops2":
                    SpawnCyclops(enemiesToSpawn[index], enemySpawnLocations[index]);
                    break;
                case "caterpillerLeft":
                case "caterpillerRight":
                    SpawnCaterpiller(enemiesToSpawn[index], enemySpawnLocations[index]);
                    break;
                case "cydrill":
                case "cydrills":
                    SpawnCydrill(enemiesToSpawn[index], enemySpawnLocations[index]);
                    break;
            }
            EnemyListCleanUp(index);
        }
    }

    void SpawnCyclops(string name, Vector2 location)
    {
        if (name == "cyclops1")
        {
            foreach (Transform aChild in Instantiate(cyclops1, location, Quaternion.identity).transform)
            {
                // SendMessage with no value; each child needs a SetWaitTime handler or an error is
                // logged.
                aChild.gameObject.SendMessage("SetWaitTime");
            }
        }
        else
        {
            foreach (Transform aChild in Instantiate(cyclops2, location, Quaternion.identity).transform)
            {
                aChild.gameObject.SendMessage("SetWaitTime");
            }
        }
    }

    void SpawnCaterpiller(string name, Vector2 location)
    {
        if (name == "caterpillerRight")
        {
            Instantiate(caterpillerRight, location, Quaternion.identity);
        }
        else
        {
            Instantiate(caterpillerLeft, location, Quaternion.identity);
        }
    }

    void SpawnCydrill(string name, Vector2 location)
    {
        if (name == "cydrill")
        {
            Instantiate(cydrill, location, Quaternion.identity);
        }
        else
        {
            Instantiate(cydrills, location, Quaternion.identity);
        }
    }

    void EnemyListCleanUp(int index)
    {
        // Removes the index from all three lists so they stay aligned.
        enemySpawnTimes.RemoveAt(index);
        enemiesToSpawn.RemoveAt(index);
        enemySpawnLocations.RemoveAt(index);
    }
}
