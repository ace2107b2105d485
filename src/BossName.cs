/*
 * Shows a boss name as fading text. Start hides it and StartFadeIn can set a new name; FadeIn
 * waits half a second, fades to full over about a second, holds for half a second and then starts
 * FadeOut by itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossName : MonoBehaviour
{
  Text text;

  void Start()
  {
    text = GetComponent<Text>();
    text.color = new Color(1, 1, 1, 0);
  }

  public void StartFadeIn(string name)
  {
    text.text = name;

    StartCoroutine("FadeIn");
  }

  public void StartFadeIn()
  {
    StartCoroutine("FadeIn");
  }

  IEnumerator FadeIn()
  {
    text.enabled = true;
    yield return new WaitForSeconds(0.5f);

    for (int i = 0; i <= 10; i++)
    {
      text.color = new Color(1, 1, 1, (0.1f * i));
      yield return new WaitForSeconds(0.1F);
    }

    yield return new WaitForSeconds(0.5f);

    StartCoroutine("FadeOut");
  }

  IEnumerator FadeOut()
  {
    for (int i = 10; i >= 0; i--)
    {
      text.color = new Color(1, 1, 1, (0.1f * i));
      yield return new WaitForSeconds(0.1F);
    }
  }
}
