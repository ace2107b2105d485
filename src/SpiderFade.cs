/*
 * Fades an after-image sprite out and then destroys it. With the default fade of 0.25, alpha steps
 * through 1, 0.75, 0.5, 0.25 and 0, 0.05 s apart, so the image lasts about 0.25 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderFade : MonoBehaviour {
    private SpriteRenderer sr;
    public float fade = 0.25f;

    private void Start() {
        sr = GetComponent<SpriteRenderer>();

        StartCoroutine("FadeAndDie");
    }

    IEnumerator FadeAndDie() {
        for (int i = 4; i >= 0; i--) {
            sr.color = new Color(1, 1, 1, fade * i);
            yield return new WaitForSeconds(0.05f);
        }

        Destroy(gameObject);
    }

    private void Update() {

    }
}
