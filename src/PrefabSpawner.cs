/*
 * Spawns copies of one prefab after an initial delay, with a fixed pause between spawns. When
 * spawnPoints has entries, one copy appears at each listed world position; otherwise
 * numberOfObjectsToSpawn copies appear at this object's position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrefabSpawner : MonoBehaviour
{
    [Tooltip("The number of seconds the game will wait before it starts spawning objects.")]
    public float timeToWaitBeforeSpawning = 0.0f;

    [Tooltip("Spawn Points must be empty (0) for this variable to work.")]
    public int numberOfObjectsToSpawn = 0;

    [Tooltip("This is the time that the game will wait between each spawn.")]
    public float timeBetweenSpawns = 0.0f;

    [Tooltip("This is the object that will spawned.")]
    public GameObject objectToSpawn;

    [Tooltip("If Spawn Points is populated, Number Of Objects To Spawn will be ignored.")]
    public List<Vector3> spawnPoints = null;

    private void Start()
    {
        // The mode is chosen once at start, so editing spawnPoints later does not switch modes.
        if (spawnPoints.Count > 0)
        {
            StartCoroutine(SpawnObjectsWithSpawnPoints());
        }
        else
        {
            StartCoroutine(SpawnObjects());
        }
    }

    private IEnumerator SpawnObjects()
    {
        yield return new WaitForSeconds(timeToWaitBeforeSpawning);

        for (int i = 0; i < numberOfObjectsToSpawn; ++i)
        {
            Instantiate<GameObject>(objectToSpawn, transform.position, Quaternion.identity);
            // The pause also follows the last spawn, and numberOfObjectsToSpawn 0 creates nothing.
            // Example: 3 objects 0.5 s apart appear at 0, 0.5 and 1.0 s after the initial delay.
            yield return new WaitForSeconds(timeBetweenSpawns);
        }
    }

    private IEnumerator SpawnObjectsWithSpawnPoints()
    {
        yield return new WaitForSeconds(timeToWaitBeforeSpawning);

        for (int i = 0; i < spawnPoints.Count; ++i)
        {
            // Points are world positions, not offsets from this spawner.
            Instantiate<GameObject>(objectToSpawn, spawnPoints[i], Quaternion.identity);
            yield return new WaitForSeconds(timeBetweenSpawns);
        }
    }
}
