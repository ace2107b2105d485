/*
 * Full-screen black Image that fades away 2 s after the scene starts. Through ScreenFadeOut it
 * fades back in while EndlessMode fades out its music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenFade : MonoBehaviour
{
    public EndlessMode endlessMode;
    public float fadeRate = 0.1f;

    Image image;

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        image.color = new Color(0, 0, 0, 1);
        StartCoroutine("FadeIn");
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(2f);
        // With fadeRate 0.1, alpha steps from 2.0 down to 0 over 21 steps of 0.1 s.
        for (int i = 20; i >= 0; i--)
        {
            image.color = new Color(0, 0, 0, i * fadeRate);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void ScreenFadeOut()
    {
        endlessMode.FadeOutMusic();
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeOut()
    {
        // Runs 20 steps of 0.1 s, from alpha 0 to 19 * fadeRate.
        for (int i = 0; i < 20; i++)
        {
            image.color = new Color(0, 0, 0, i * fadeRate);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
