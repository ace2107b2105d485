/*
 * Clears colliders on the mask layers within blankRadius for a limited time. Every 0.025 seconds
 * it leaves a fakeBlank where each one was and destroys it. Die destroys this object after
 * deathTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blank : MonoBehaviour
{
    public LayerMask mask;
    public float deathTime = 1f;
    public float blankRadius = 0.5f;

    public GameObject fakeBlank;

    bool isDead;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("BlankBullets");
        StartCoroutine("Die");
    }

    IEnumerator BlankBullets()
    {
        while(!isDead)
        {
            var collider2DArray = Physics2D.OverlapCircleAll(transform.position, blankRadius, mask);
            foreach (var c in collider2DArray)
            {
                Instantiate(fakeBlank, c.gameObject.transform.position, Quaternion.identity);
                // Destroys the whole GameObject the collider belongs to, not just the collider.
                Destroy(c.transform.gameObject);
            }
            yield return new WaitForSeconds(0.025f);
        }
    }

    IEnumerator Die()
    {
        yield return new WaitForSeconds(deathTime);
        Destroy(gameObject);
    }
}
