/*
 * One piece of a capsule shell. AddForce makes it flash, turns it into a dynamic body pushed along
 * or against its up axis, and after 3 s fades it over five 0.15 s steps. It then destroys the
 * whole parent capsule.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlimeCapsuleSegment : MonoBehaviour
{   
    public bool up;
    public float force = 1f;
    private float fadeRate = 0.25f;
    private Rigidbody2D rb;
    private SpriteRenderer sr;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
    }

    public void AddForce() {
        StartCoroutine("Flash");
        // The body stops being kinematic before the push, since a kinematic body ignores AddForce.
        rb.isKinematic = false;
        if (up) { rb.AddForce(transform.up * force); }
        else { 
            rb.AddForce(-transform.up * force); 
        }
        StartCoroutine("FadeOut");
    }
    
     private IEnumerator Flash() {
        int count = 0;
        while (count < 2) {
            sr.material.SetFloat("_FlashAmount", 1.0f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0.0f);
            yield return new WaitForSeconds(0.035f);
            count++;
        }
    }

    private IEnumerator FadeOut() {
        yield return new WaitForSeconds(3f);
        for (int i = 4; i >= 0; i--) {
            sr.material.color = new Color(1, 1, 1, fadeRate * i);
            yield return new WaitForSeconds(0.15f);
        }
        // Each segment runs this, so the parent goes with whichever segment finishes first, taking
        // the other segments with it.
        Destroy(GetComponentInParent<SlimeCapsuleParent>().gameObject);
    }
}
