/*
 * A fading-in enemy: it starts fully transparent, enables its collider only once the fade
 * finishes, and on lethal damage drops one weapon pickup, awards its score and explodes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bat : Enemy {
    public float score;
    [SerializeField]
    private SpriteRenderer sr;
    [SerializeField]
    private CircleCollider2D circle;
    private Animator animator;

    public Bat() {
        this.health = 20f;
        this.isDead = false;
    }

    void Start() {
        this.animator = GetComponentInChildren<Animator>();
        this.sr.material.color = new Color(1f, 1f, 1f, 0f);
        StartCoroutine(FadeIn());
    }

    //Fade In Coroutine
    IEnumerator FadeIn() {
        yield return new WaitForSeconds(0.25f);
        // Eleven steps take alpha from 0 to 1.0 in 0.1 increments, 0.1 s apart, so after the first
        // 0.25 s wait the fade lasts about 1.1 s.
        for (int i = 0; i <= 10; i++) { 
            this.sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
        this.circle.enabled = true;
    }

    //Damage(float damage) overwrite
    public override void Damage(float damage) {
        health -= damage;
        PlayEnemyHitSound();
        if(health <= 0f && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            HandleWeaponPickups(1);
            HandleScore(score);
            Explode();
        } else {
            StartCoroutine(Flash());
        }
    }
}
