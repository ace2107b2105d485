/*
 * Fades the sprite in when the object starts and, when StartFadeOut is called, fades it back out
 * and then destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blackout : MonoBehaviour
{
    float fade = 0.25f;
    SpriteRenderer sr;
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        StartCoroutine("FadeIn");
    }

    IEnumerator FadeIn()
    {
        for(int i = 1; i <= 4; i++)
        {
            sr.material.color = new Color(1,1,1, fade * i);
            yield return new WaitForSeconds(0.25f);
        }
    }

    public void StartFadeOut()
    {
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeOut()
    {
        // For i from 4 down to 0, alpha is 1.0, 0.75, 0.5, 0.25 and then 0, so the sprite stays
        // invisible for one 0.25 s wait before it is destroyed.
        for(int i = 4; i >= 0; i--)
        {
            sr.material.color = new Color(1,1,1, fade * i);
            yield return new WaitForSeconds(0.25f);
        }
        Destroy(gameObject);
    }

}
