/*
 * Waits warningTime seconds, then spawns objectToSpawn at this position plus the x and y offsets
 * and plays the optional sound. After postSpawnWaitTime it destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WarningSign : MonoBehaviour
{
    public GameObject objectToSpawn;
    public float yOffset;
    public float xOffset;

    public float warningTime = 2f;

    public float postSpawnWaitTime = 0f;

    public AudioSource playOnSpawn;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("Warn");
    }

    IEnumerator Warn()
    {
        yield return new WaitForSeconds(warningTime);
        // With no objectToSpawn set, nothing spawns and no sound plays, but the object still waits
        // and is destroyed.
        if(objectToSpawn)
        {
            Instantiate(
                objectToSpawn, 
                transform.position + new Vector3(xOffset, yOffset, 0), 
                Quaternion.identity);
            
            if(playOnSpawn)
            {
                playOnSpawn.Play();
            }
        }
        yield return new WaitForSeconds(postSpawnWaitTime);

        // If playOnSpawn sits on this object or its children, destroying it stops the sound, so
        // postSpawnWaitTime gives the sound time to finish.
        Destroy(this.gameObject);
    }
}
