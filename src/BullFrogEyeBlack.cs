/*
 * Overlay sprite driven by BullFrogEye. It mirrors the eye's hit flash and its fade in and fade
 * out, stepping the material alpha by 0.1 every 0.1 seconds. On its own it only makes itself
 * transparent in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BullFrogEyeBlack : MonoBehaviour
{
    private SpriteRenderer sr;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();

        sr.material.color = new Color(1, 1, 1, 0f);
    }

    public void TriggerFlash()
    {
        StartCoroutine("Flash");
    }

    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {
            // _FlashAmount is a shader property on the material. Two on/off pulses of 0.035
            // seconds take about 0.14 seconds in total.
            sr.material.SetFloat("_FlashAmount", 1f);

            yield return new WaitForSeconds(0.035f);

            sr.material.SetFloat("_FlashAmount", 0f);
            
            yield return new WaitForSeconds(0.035f);
        }
    }

    public void TriggerFadeIn()
    {
        // The eye's Start can call this before this object's Start has run, so the renderer is
        // fetched and made transparent here first.
        if (sr == null)
        {
            sr = GetComponent<SpriteRenderer>();
            sr.material.color = new Color(1, 1, 1, 0f);
        }

        StartCoroutine("FadeIn");
    }

    IEnumerator FadeIn()
    {
        for (int i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1, 1, 1, .1f * i);

            yield return new WaitForSeconds(.1f);
        }
    }

    public void TriggerFadeOut()
    {
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeOut()
    {
        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1, 1, 1, .1f * i);

            yield return new WaitForSeconds(.1f);
        }
    }
}
