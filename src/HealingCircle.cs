/*
 * Fades a sprite in and out together with a particle system. Start makes the sprite fully
 * transparent, StartFadeIn sets started, turns emission on and raises alpha, and StartFadeOut
 * stops the particles and lowers it. Both fades are coroutines started by name and share the one
 * sprite renderer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealingCircle : MonoBehaviour {
    private ParticleSystem particles;
    private SpriteRenderer sr;
    public bool started;
    // Start is called before the first frame update
    void Start() {
        sr = GetComponent<SpriteRenderer>();
        particles = GetComponent<ParticleSystem>();

        sr.color = new Color(1, 1, 1, 0);
    }

    public void StartFadeIn() {
        started = true;
        particles.enableEmission = true;
        StartCoroutine("FadeIn");
    }

    IEnumerator FadeIn() {
        // Eleven steps of 0.01 take alpha from 0 to 0.1, 0.1 s apart, so the fade lasts about 1.1
        // s.
        for (int i = 0; i <= 10; i++) {
            sr.color = new Color(1, 1, 1, 0.01f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void StartFadeOut() {
        particles.Stop();
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeOut() {
        for (int i = 10; i >= 0; i--) {
            sr.color = new Color(1, 1, 1, 0.01f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
