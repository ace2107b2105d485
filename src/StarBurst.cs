/*
 * Runs a stationary enemy that fades in over about a second and bobs up and down while alive; its
 * collider is only turned on once the fade ends. The sprite renderer comes from a serialized
 * field, while the collider and animator come from child objects. Lethal damage turns off the
 * collider, awards pickups and score, and calls the base Explode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarBurst : Enemy {
    public float score;
    [SerializeField]
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private float speed = 0.001f;
    private float range = 6f;

    public StarBurst() {
        health = 35f;
        isDead = false;
    }

    private void Start() {
        circle = GetComponentInChildren<CircleCollider2D>();
        animator = GetComponentInChildren<Animator>();

        circle.enabled = false;

        sr.material.color = new Color(1, 1, 1, 0);

        StartCoroutine(FadeIn());
    }

    private void Update() {
        if (!isDead && !GameIsPaused()) {
            SineFloat();
        }
    }

    private void SineFloat() {
        // With range 6 the offset is 0.001 * sin(1.5 * time) each frame, a cycle of about 4.2 s.
        transform.Translate(new Vector3(0, speed * Mathf.Sin(range * (Time.time / 4)), 0));
    }

    IEnumerator FadeIn() {
        for (int i = 0; i <= 10; i++) {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        // The collider is turned on only after the last fade step, so hits before that have no
        // effect.
        circle.enabled = true;
    }

    public override void Damage(float damage) {
        health -= damage;

        PlayEnemyHitSound();

        if (health <= 0.0f && !isDead) {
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
