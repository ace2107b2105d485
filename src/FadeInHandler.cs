using System.Collections;
using UnityEngine;

/// <summary>
/// Fades this object's sprite in and out. The sprite starts transparent and, with fadeInOnStart,
/// fades in by itself; otherwise it waits for StartFadeIn.
/// </summary>
public class FadeInHandler : MonoBehaviour
{
    public bool fadeInOnStart = true;
    public float fadeDuration = 1f;

    SpriteRenderer sr;

    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        SetAlpha(0);
    }

    void Start()
    {
        if (fadeInOnStart)
        {
            StartFadeIn();
        }
    }

    public void StartFadeIn()
    {
        // A new fade replaces one still running, so the two never fight over the alpha.
        StopAllCoroutines();
        StartCoroutine(Fade(0, 1));
    }

    public void StartFadeOut()
    {
        StopAllCoroutines();
        StartCoroutine(Fade(sr ? sr.color.a : 1, 0));
    }

    IEnumerator Fade(float from, float to)
    {
        // Ten steps a tenth of fadeDuration apart.
        for (int i = 0; i <= 10; i++)
        {
            SetAlpha(from + (to - from) * 0.1f * i);
            yield return new WaitForSeconds(fadeDuration / 10);
        }
    }

    void SetAlpha(float alpha)
    {
        if (sr)
        {
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alpha);
        }
    }
}
