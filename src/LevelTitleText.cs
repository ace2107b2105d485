/*
 * Fades a white level-title Text in and out, starting fully transparent. Fade runs on load when
 * startOnLevelLoad is set, or through StartTitleText; it fades in, holds for fadeWait, then fades
 * out. StartFadeIn and StartFadeOut run each half on its own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelTitleText : MonoBehaviour
{
    public float fadeRate = 0.1f;
    public float fadeWait = 2;
    public bool startOnLevelLoad = true;

    Text text;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
        text.color = new Color(1, 1, 1, 0);
        if (startOnLevelLoad)
            StartCoroutine("Fade");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartTitleText()
    {
        StartCoroutine("Fade");
    }

    public void StartFadeIn()
    {
        StartCoroutine("FadeIn");
    }

    public void StartFadeOut()
    {
        StartCoroutine("FadeOut");
    }

    public void SetTitleFadeWait(float fadeWait)
    {
        this.fadeWait = fadeWait;
    }

    public void SetTitleText(string text)
    {
        this.text.text = text;
    }

    /// <summary>
    /// With fadeRate 0.1 and fadeWait 2, the sequence takes 0.5 + 1.1 + 2 + 1.1 = 4.7 s. fadeWait
    /// is read when the hold begins, so SetTitleFadeWait changes a running Fade only if it is
    /// called before the fade-in ends.
    /// </summary>
    IEnumerator Fade()
    {
        // Re-enables the Text in case it was disabled, since changing the color alone would not
        // make it show.
        text.enabled = true;
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i <= 10; i++)
        {
            text.color = new Color(1, 1, 1, fadeRate * i);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(fadeWait);
        for (int i = 10; i >= 0; i--)
        {
            text.color = new Color(1, 1, 1, fadeRate * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator FadeIn()
    {
        text.enabled = true;
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i <= 10; i++)
        {
            text.color = new Color(1, 1, 1, fadeRate * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator FadeOut()
    {
        for (int i = 10; i >= 0; i--)
        {
            text.color = new Color(1, 1, 1, fadeRate * i);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
