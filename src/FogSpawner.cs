/*
 * Stops fog emission and removes the object 25 s later so live particles can fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FogSpawner : MonoBehaviour
{
    public void StopSpawningFog()
    {
        // Stop spawning
        GetComponent<ParticleSystem>().Stop();

        // Wait a couple of seconds
        StartCoroutine("Destroy");
    }

    private IEnumerator Destroy()
    {
        yield return new WaitForSeconds(25f);
        // With an argument, this call resolves to Object.Destroy rather than to this coroutine.
        Destroy(gameObject);
    }
}
