/*
 * Pushes the camera forward along z by 0.15 every 0.05 s of scaled time, about 3 units per second,
 * forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrailerCameraZoom : MonoBehaviour
{
    public TrailerPurgatoryEye eye;

    private Camera camera;

    void Start()
    {
        camera = GetComponent<Camera>();
        StartCoroutine("SlowZoom");
    }

    IEnumerator SlowZoom()
    {
        while (true)
        {
            // x and y are forced to zero on each step, overwriting any sideways position.
            transform.position = new Vector3(0, 0, transform.position.z + 0.15f);
            yield return new WaitForSeconds(0.05f);
        }

    }

    // Update is called once per frame
    void Update()
    {
    }
}
