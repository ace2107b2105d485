/*
 * A turret that stays idle until StartShooting. It then sweeps back and forth, firing spread
 * objects, and is destroyed once 5 damage has been dealt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurretMK1 : Enemy
{
    public Transform shootPoint;
    public GameObject spread;

    private SpriteRenderer sr;
    private Animator animator;
    private PolygonCollider2D polygon;
    private bool isDead = false;
    private GameObject camera;

    public float rotateSpeed = 5f;
    public bool isLeft = true;

    public TurretMK1() {
        health = 5f;
    }

    void Start()
    {
        sr = this.GetComponent<SpriteRenderer>();
        animator = this.GetComponent<Animator>();
        polygon = this.GetComponent<PolygonCollider2D>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    public void StartShooting()
    {

        StartCoroutine("Shoot");
    }


    IEnumerator Shoot()
    {
        // The isLeft turret turns toward negative z first and the other toward positive z, so a
        // pair sweeps as mirror images.
        float direction = isLeft ? 1f : -1f; 
        // Each cycle turns 70 degrees one way and 70 back, firing 14 times 0.2 s apart. Six cycles
        // give 84 shots over 16.8 s and end at the starting angle; death stops the loop early.
        for (int k = 0; k < 6 && !isDead; k++)
        {
            for (int i = 0; i < 7 && !isDead; i++)
            {
                this.transform.rotation *= Quaternion.Euler(0, 0, -10 * direction);
                Instantiate(spread, shootPoint.position, this.transform.rotation);
                yield return new WaitForSeconds(0.2f);
            }
            for (int j = 0; j < 7 && !isDead; j++)
            {
                this.transform.rotation *= Quaternion.Euler(0, 0, 10 * direction);
                Instantiate(spread, shootPoint.position, this.transform.rotation);
                yield return new WaitForSeconds(0.2f);
            }
        }


        yield return new WaitForSeconds(0.1f);
    }

    public override void Damage(float damage)
    {
        health -= damage;

        PlayEnemyHitSound();

        // isDead keeps Die from starting twice, and the disabled collider stops further collision
        // hits.
        if (health <= 0f && !isDead)
        {
            isDead = true;
            polygon.enabled = false;
            StartCoroutine("Die");
        }
        else
        {

            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(0.035f);
        }

    }


    IEnumerator Die()
    {
        GetComponentInChildren<BoxCollider2D>().enabled = false;
        animator.SetBool("isDead", true);
        // Waits 0.417 s after starting the death animation before destroying the object.
        yield return new WaitForSeconds(0.417f);
        Destroy(this.gameObject);
    }
}
