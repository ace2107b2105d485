/*
 * Spawns one tear drop at its position after 0.583 s, then removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TearSpawner : MonoBehaviour
{
    public GameObject tearDrop;

    private void Start()
    {
        StartCoroutine("SpawnTear");
    }

    private IEnumerator SpawnTear()
    {
        yield return new WaitForSeconds(0.583f);

        // The tear is created without a parent, so destroying the spawner next does not remove it.
        Instantiate(tearDrop, transform.position, Quaternion.identity);

        Destroy(gameObject);
    }
}
