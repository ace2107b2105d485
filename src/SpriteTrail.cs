/*
 * Fades a sprite from alpha fadeRate times startingIndex down to zero in startingIndex plus one
 * steps, optionally shrinking it at each step, and then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpriteTrail : MonoBehaviour
{
    public int startingIndex = 10;
    public float fadeRate = 0.1f;
    public float fadeTime = 0.05f;

    public float shrinkRate = 0.1f;
    public float shrinkTime = 0.05f;

    public bool isShrinking;

    SpriteRenderer sr;
    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        StartCoroutine("FadeAndDie");
        if(isShrinking)
        {
            // Shrink writes the same scale values on the same fadeTime schedule as the scaling
            // inside FadeAndDie.
            StartCoroutine("Shrink");
        }
    }

    IEnumerator Shrink()
    {
        for(int i = startingIndex; i >= 0; i--)
        {
            transform.localScale = new Vector3(i * shrinkRate, i * shrinkRate, i * shrinkRate);
            yield return new WaitForSeconds(fadeTime);
        }
    }

    IEnumerator FadeAndDie()
    {
        for(int i = startingIndex; i >= 0; i--)
        {
            // With the defaults, i runs 10 to 0, so alpha goes 1.0, 0.9 and on down to 0. There is
            // one step every 0.05 s, about 0.55 s in all.
            sr.color = new Color(1,1,1, fadeRate * i);
            if(isShrinking)
            {
                transform.localScale = new Vector3(i * shrinkRate, i * shrinkRate, i * shrinkRate);
            }
            yield return new WaitForSeconds(fadeTime);
        }
        Destroy(gameObject);
    }

    void Update()
    {
        
    }
}
