/*
 * A goal zone that fades in from transparent on start. When an object tagged Player enters, it
 * fades out over about 1.1 s, moves the player back to (0, -1.031) and destroys itself, which is
 * what Tutorial3 waits for.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Zones : MonoBehaviour
{
    BoxCollider2D box;
    SpriteRenderer sr;

    void Start()
    {
        box = GetComponent<BoxCollider2D>();
        sr = GetComponent<SpriteRenderer>();

        sr.color = new Color(1, 1, 1, 0f);
        StartCoroutine("FadeIn");
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player") {
            StartCoroutine("FadeOut", collision.gameObject);   
        }
    }

    IEnumerator FadeIn()
    {
        // Alpha climbs from 0 to 0.9 in ten 0.1 s steps, and FadeOut then starts from 1.
        for (int i = 0; i < 10; i++)
        {
            sr.color = new Color(1, 1, 1, .1f * i);
            yield return new WaitForSeconds(.1f);
        }
    }

    IEnumerator FadeOut(GameObject player)
    {
        for (int i = 10; i >= 0; i--)
        {
            sr.color = new Color(1, 1, 1, .1f * i);
            yield return new WaitForSeconds(.1f);
        }
        player.transform.position = new Vector2(0, -1.031f);
        Destroy(gameObject);
    }
}
