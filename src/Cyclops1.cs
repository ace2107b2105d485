/*
 * Enemy that waits until its child calls StartSpawn, then after 1.9 s starts a shooting loop and 1
 * s later patrols horizontally between x = ±1.85 with a slight cosine bob. On death it marks the
 * child dead too, and its explosion is placed at the child's position before the whole object is
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cyclops1 : Enemy
{
    public Animator animator;
    public float score;
    private bool isReady;
    private GameObject camera;
    private AudioSource[] sounds;
    private Cyclops1Child child;

    public float speed = 1f;
    public float direction = 1f;

    public Cyclops1() {
        health = 5f;
        dropRate = 10f;
        isDead = false;
        healable = true;
    }

    void Start() {
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        sounds = GetComponents<AudioSource>();
    }

    void Update() {
        // Movement stops while the game is paused; isReady is set only by Spawn.
        if (isReady && !isDead && !GameIsPaused()) {
            Vector3 change = Vector3.right * direction * speed * Time.deltaTime;
            transform.Translate(new Vector3(change.x, 0.001f * Mathf.Cos(10 * transform.position.x), 0));
            // Bounds reverse direction rather than clamp, so the position can pass 1.85 by one
            // frame's step.
            if (transform.position.x <= -1.85f){
                direction = 1f;
            } else if (transform.position.x >= 1.85f){
                direction = -1f;
            }
        }
    }

    public void StartSpawn() {
        StartCoroutine("Spawn");
    }

    IEnumerator Spawn() {
        yield return new WaitForSeconds(1.9f);
        StartCoroutine("Shoot");
        yield return new WaitForSeconds(1f);
        isReady = true;
    }

    IEnumerator Shoot() {
        while(!isDead) {
            yield return new WaitForSeconds(Random.Range(1f, 2f));
                if (!isDead){
                    // Plays the second AudioSource with pitch varied by up to 2% each shot, so the
                    // object needs at least two AudioSources.
                    sounds[1].pitch = Random.Range(0.98f, 1.02f);
                    sounds[1].Play();
                    ubhShotCtrl.StartShotRoutine();
                }
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        if (health <= 0f && !isDead) {
            isDead = true;

            // The child is cached here because Explode uses its transform for the blast position.
            child = gameObject.GetComponentInChildren<Cyclops1Child>();
            child.isDead = true;
            
            Explode();
        } else {
            StartCoroutine(Flash());
        }
    }

    //Customized Explodle method
    public override void Explode()
    {
        //Drop Weapon Pickup
        HandleWeaponPickups(1, animator.transform.position);

        //Drop Score Pickups
        HandleScore(score);

        _explosionController.Explode(child.transform, _explosionController.explosionPoolSmall, this.explosionColor);

        Destroy(this.gameObject);
    }
}
