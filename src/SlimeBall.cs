/*
 * A floating enemy whose health is never reduced. Instead it returns fire: a hit after its
 * cooldown has run out sprays six half-damage lasers, three left and three right. It first drifts
 * to the origin and waits while the AsteroidHandler found in Start exists, then enables its
 * collider. It then hops to ten random points on the opposite side, 5 s apart, before fading out
 * and destroying itself. FixedUpdate bobs it on a sine wave and counts the cooldown down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class SlimeBall : Enemy
{
    public GameObject playerBullet;
    public float fireRateMax = 0.5f;
    private float sineSpeed = 0.0005f;
    private float sineRange = 15f;
    public float fireRateCurrent;
    private float fadeRate = 0.25f;
    private CircleCollider2D circle;
    private SpriteRenderer sr;
    private AsteroidHandler asteroidHandler;

    public SlimeBall() {
        isDead = false;
        health = 0;
    }

    void Start()
    {
        circle = GetComponent<CircleCollider2D>();
        sr = GetComponent<SpriteRenderer>();
        asteroidHandler = FindObjectOfType<AsteroidHandler>();
        StartCoroutine(SlimeBallMovement());
        fireRateCurrent = fireRateMax;
    }

    private void FixedUpdate() {
        SineFloat();
        // The cooldown stops at or just below zero, which is what lets Damage fire. Damage then
        // resets it to fireRateMax.
        if (fireRateCurrent > 0) {
            DecrementFireRate();
        }
    }

    private void DecrementFireRate() {
        fireRateCurrent -= Time.deltaTime;
    }

    private void SineFloat() {
        transform.Translate(new Vector3(0f, sineSpeed * Mathf.Sin(sineRange * (Time.time / 4)), 0f));
    }

    private IEnumerator SlimeBallMovement() {
        StartCoroutine(MoveToPoint(Vector3.zero));
        // This polls once a second and ends once the handler is destroyed, because Unity's null
        // check treats a destroyed object as false. If no handler was found, it skips straight on.
        while(asteroidHandler) {
            yield return new WaitForSeconds(1.0f);
        }
        circle.enabled = true;

        for (int i = 0; i < 10; i++) {
            // The target lies on the side opposite the current x: from x = 1.3 it picks x in
            // -2..0, otherwise 0..2, with y in -0.25..0.95.
            Vector3 randomPoint = transform.position.x > 0f ? new Vector3(Random.Range(-2f, 0f), Random.Range(-0.25f, 0.95f), 0f) : new Vector3(Random.Range(0f, 2f), Random.Range(-0.25f, 0.95f), 0f);
            StartCoroutine(MoveToPoint(randomPoint));
            yield return new WaitForSeconds(5.0f);
        }
        StartCoroutine(FadeOut());
    }

    private IEnumerator MoveToPoint(Vector3 target) {
        // About 100 steps, 0.01 s apart, each starting from the current position rather than the
        // original one.
        for (float i = 0; i < 1; i+= 0.01f) {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, target, i);
            yield return new WaitForSeconds(0.01f);
        }
    }

    private IEnumerator FadeOut() {
        for (int i = 4; i >= 0; i--) {
            sr.material.color = new Color(1, 1, 1, fadeRate * i);
            yield return new WaitForSeconds(0.15f);
        }
        Destroy(gameObject);
    }

    private void SpawnLaser(Quaternion rotation, float damage, Vector3 laserDirection) {
        GameObject laser = Instantiate(playerBullet, transform.position, rotation);
        laser.GetComponent<Laser>().Init(damage, laserDirection);
    }

    public override void Damage(float damage)
    {
        if (!isDead && fireRateCurrent <= 0f) {
            SpawnLaser(Quaternion.Euler(0f, 0f, 180f), damage / 2f, Vector3.left);
            SpawnLaser(Quaternion.Euler(0f, 0f, 207.5f), damage / 2f, new Vector3(-0.75f, -0.25f, 0f));
            SpawnLaser(Quaternion.Euler(0f, 0f, 152.5f), damage / 2f, new Vector3(-0.75f, 0.25f, 0f));

            SpawnLaser(Quaternion.Euler(0f, 0f, 0f), damage / 2f, Vector3.right);
            SpawnLaser(Quaternion.Euler(0f, 0f, -27.5f), damage / 2f, new Vector3(0.75f, -0.25f, 0f));
            SpawnLaser(Quaternion.Euler(0f, 0f, 27.5f), damage / 2f, new Vector3(0.75f, 0.25f, 0f));

            fireRateCurrent = fireRateMax;
        }
    }
}
