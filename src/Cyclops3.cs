/*
 * Enemy that, once StartSpawn is called, drifts between x = ±1.25 while sinking and fires mirrored
 * pairs of spreads every 1 to 4 s. Dropping below y = -1.45 deals it 5 damage, enough to kill it
 * from its starting health; death disables its child collider, plays the death animation and
 * destroys the object 0.4 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cyclops3 : Enemy
{
    public SpriteRenderer sr;
    public Animator animator;
    public GameObject spread;
    private bool isReady;
    private bool isDead;
    private GameObject camera;

    public float speed = 1f;
    public float direction = 1f;

    public Cyclops3() {
        health = 5f;
    }

    void Start() {
        camera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    void Update() {
        if (isReady && !isDead) {
            Vector3 change = Vector3.right * direction * speed * Time.deltaTime;
            transform.Translate(new Vector3(change.x, 0.001f * Mathf.Cos(10 * transform.position.x), 0));

            // Constant drop of 0.0009 per frame, so the sink rate depends on frame rate.
            transform.Translate(new Vector3(0, -0.0009f, 0));

            if (transform.position.x <= -1.25f){
                direction = 1f;
            } else if (transform.position.x >= 1.25f){
                direction = -1f;
            }

            if(transform.position.y < -1.45f){
                Damage(5f);
            }
        }
    }

    public void StartSpawn() {
        StartCoroutine("Spawn");
    }

    IEnumerator Spawn() {
        yield return new WaitForSeconds(0f);
        isReady = true;
        StartCoroutine("Shoot");
    }

    IEnumerator Shoot() {
        while(!isDead) {
            yield return new WaitForSeconds(Random.Range(1f, 4f));
            // One angle serves both spreads, e.g. 20 gives rotations of +20 and -20 degrees, so
            // the pair is symmetric.
            float angle = Random.Range(10f, 30f);
            Instantiate(spread, transform.position , Quaternion.Euler(0, 0, angle));
            Instantiate(spread, transform.position , Quaternion.Euler(0, 0, -angle));
        }
    }

    public void MoveLeft() {
        direction = -1f;
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        if (health <= 0f && !isDead) {
            isDead = true;
            StartCoroutine("Die");
        } else {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash()
    {
        // Two on/off cycles of 0.035 s each, about 0.14 s of flashing through the material's
        // _FlashAmount property.
        for(var i = 0; i < 2; i = i + 1)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(.035f);

            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(.035f);
        }
    }

    IEnumerator Die() {
        gameObject.GetComponentInChildren<BoxCollider2D>().enabled = false;
        animator.SetBool("isDead", true);
        yield return new WaitForSeconds(.4f);
        Destroy(gameObject);
    }
}
