/*
 * An enemy that fades in from transparent and grants its pickup and score only once, when its
 * health runs out. Start hides the sprite and launches FadeIn, which enables the hit collider only
 * after full opacity. Damage subtracts health and then either flashes or runs the one-time death
 * path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class Flayer : Enemy
{
    public float score;
    [SerializeField]
    private CircleCollider2D circle;
    [SerializeField]
    private SpriteRenderer sr;
    private GameObject camera;
    private Animator animator;
    private AudioSource deathSFX;
    private float speed = 0.002f;
    private float range = 12f;

    private Flayer() {
        health = 20;
        isDead = false;
        dropRate = 10f;
    }
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponentInChildren<Animator>();
        sr.material.color = new Color(1, 1, 1, 0);
        deathSFX = GetComponent<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        StartCoroutine("FadeIn");
    }

    public void Init(float direction)
    {
    }

    private IEnumerator FadeIn() {
        yield return new WaitForSeconds(0.25f);
        // Eleven steps (i = 0 to 10) raise alpha by 0.1 every 0.1 s, so the collider turns on
        // about 1.35 s after Start.
        for (int i = 0; i <= 10; i++) {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
        circle.enabled = true;
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        // isDead keeps the rewards and the explosion from repeating when more hits arrive below
        // zero health.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            HandleWeaponPickups(1);
            HandleScore(score);
            Explode();
            return;
        }
        StartCoroutine(Flash());
    }
}
