/*
 * Shows a boss health bar made of a frame and two fill images. healthBar tracks current health
 * directly, while delay drains toward it each frame and leaves a trailing band after each hit.
 * StartFadeIn fades all three images in while FillHealth animates both fills to full. UpdateHealth
 * is ignored until that fill ends, and it divides by the value given to SetMaxHealth.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BossHealthBar : MonoBehaviour
{
  Image[] images;
  Image self, healthBar, delay;
  float maxHealth;
  bool isReady;

  void Start()
  {
      // Relies on hierarchy order: the first Image found, on this object or its first child, is
      // the frame, then delay, then healthBar.
      images = GetComponentsInChildren<Image>();
      self = images[0];
      delay = images[1];
      healthBar = images[2];

      self.color = new Color(1, 1, 1, 0);
      delay.color = new Color(1, 1, 1, 0);
      healthBar.color = new Color(1, 1, 1, 0);
  }

  public void StartFadeIn()
  {
    StartCoroutine("FillHealth");
    StartCoroutine("FadeIn");
  }

  public void StartFadeOut() {
    StartCoroutine("FadeOut");
  }

  IEnumerator FadeIn()
  {
    // Takes nine steps up to 0.8 alpha, not full opacity, over about 0.9 s; FadeOut walks the same
    // steps down.
    for (int i = 0; i <= 8; i++)
    {
      self.color = new Color(1, 1, 1, (i * 0.1f));
      delay.color = new Color(1, 1, 1, (i * 0.1f));
      healthBar.color = new Color(1, 1, 1, (i * 0.1f));

      yield return new WaitForSeconds(0.1F);
    }
  }

  IEnumerator FadeOut()
  {
    for (int i = 8; i >= 0; i--)
    {
      self.color = new Color(1, 1, 1, (i * 0.1f));
      delay.color = new Color(1, 1, 1, (i * 0.1f));
      healthBar.color = new Color(1, 1, 1, (i * 0.1f));

      yield return new WaitForSeconds(0.1F);
    }
  }

  IEnumerator FillHealth()
  {
    isReady = false;
    healthBar.fillAmount = 0;
    delay.fillAmount = 0;

    yield return new WaitForSeconds(0.5f);

    // Adds 0.1 every 0.01 s, so about ten steps, then snaps both fills to exactly 1 and opens the
    // bar to updates.
    while(healthBar.fillAmount < 1)
    {
        healthBar.fillAmount += 0.1f;
        delay.fillAmount += 0.1f;
        yield return new WaitForSeconds(0.01f);
    }

    healthBar.fillAmount = 1;
    delay.fillAmount = 1;
    isReady = true;
  }

  public void SetMaxHealth(float x) {
    maxHealth = x;
    Debug.Log("maxHealth " + maxHealth);
  }

  public void UpdateHealth(float x)
  {
    if (isReady)
    {
        // For example, 150 of 200 health gives 0.75, which is shown as 0.759 because of the added
        // 0.009.
        float fillAmount = x / maxHealth;
        healthBar.fillAmount = fillAmount + 0.009f;
    }
  }

  void Update() {
    // Drains delay per frame, without scaling by time, and faster for bigger gaps. A gap of 0.2
    // drops 0.0015 a frame, 0.03 drops 0.0005 and 0.01 drops 0.00015.
    if (isReady && delay.fillAmount > healthBar.fillAmount)
    {
      float difference = delay.fillAmount - healthBar.fillAmount;

      if (difference > 0.05) {
        delay.fillAmount -= 0.0015f;
      } else if (difference > 0.015)
      {
        delay.fillAmount -= 0.0005f;
      } else
      {
        delay.fillAmount -= 0.00015f;
      }
    }
  }
}
