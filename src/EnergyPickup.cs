/*
 * Energy pickup that fades in after spawning and bobs up and down. When a Player-tagged collider
 * touches it, it refills both energy and honing energy to 100, then removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnergyPickup : MonoBehaviour
{
    float speed = 0.001f;
    float range = 6f;

    SpriteRenderer sr;
    AudioSource sfx;
    CircleCollider2D circle;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        sfx = GetComponent<AudioSource>();
        circle = GetComponent<CircleCollider2D>();

        StartCoroutine("FadeIn");
    }


    IEnumerator FadeIn()
    {
        for (int i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        SineFloat();
    }

    /// <summary>
    /// Moves by speed * sin(1.5 * time) each frame, so the step peaks at 0.001 units and reverses
    /// direction about every 2.1 s.
    /// </summary>
    void SineFloat()
    {
        transform.Translate(new Vector3(0, speed * Mathf.Sin(range * (Time.time / 4f)), 0));
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Player player = collision.GetComponent<Player>();
            sfx.Play();
            player.energy = 100f;
            player.honingEnergy = 100f;
            player.UpdateEnergy();
            StartCoroutine("Die");
        }
    }

    /// <summary>
    /// Hiding the sprite and disabling the collider at once stops a second pickup, while the 0.7 s
    /// wait lets this object's AudioSource play before Destroy removes it.
    /// </summary>
    IEnumerator Die()
    {
        circle.enabled = false;
        sr.enabled = false;
        yield return new WaitForSeconds(.7f);
        Destroy(this.gameObject);
    }
}
