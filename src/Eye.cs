/*
 * Floating eye enemy with two motion modes: non-spinning eyes bob on a sine of time, spinning eyes
 * orbit a settable center. Start fades it in and enables its collider, while a separate loop
 * randomly blinks and sets look-direction animator flags. Angry eyes fire a spread every 1.5 to
 * 2.5 s after each fade-in and get a random bob speed and range. Lethal damage drops a pickup,
 * scores, explodes and plays the hit sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Eye : Enemy
{
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private AudioSource hit;
    public bool spins;
    public bool isAngry;
    public GameObject spread;
    public float score;
    private float angle;
    private GameObject camera;
    public float rotateSpeed = 0.5f;
    public float offsetModifier = 0.5f;

    /// <summary>
    /// Bob step per frame and sine frequency factor; angry eyes re-roll both after fading in.
    /// </summary>
    private float speed = 0.001f;
    private float range = 6f;

    /// <summary>
    /// Orbit center for spinning eyes; SetCenter, UpdateCenter and PublicFadeIn all write it.
    /// </summary>
    private Vector3 center = new Vector3(0, 0, 0);
    private string direction = "forward";

    public Eye()
    {
        health = 5f;
        isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        sr.material.color = new Color(1f, 1f, 1f, 0f);
        hit = GetComponent<AudioSource>();
        // The collider stays off until FadeIn completes, so the eye cannot be hit while
        // transparent.
        circle.enabled = false;

        camera = GameObject.FindGameObjectWithTag("MainCamera");

        StartCoroutine("FadeIn");
        StartCoroutine("BlinkAndLook");
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDead && !GameIsPaused())
        {
            if (!spins)
            {
                SineFloat();
            }
            else if (spins)
            {
                Spin();
            }    
        }
    }

    void SineFloat() {
        // Step per frame is speed times sin(range·t/4); with range 6 the period is 2π/1.5, about
        // 4.19 s, and because the step is per frame the travel grows with frame rate.
        transform.Translate(new Vector3(0, speed * Mathf.Sin(range * (Time.time / 4)), 0));
    }

    void Spin()
    {
        angle += rotateSpeed * Time.deltaTime;
        // Sin for x and Cos for y with a rising angle moves the eye clockwise; angle 0 puts it
        // offsetModifier units straight above center.
        Vector3 offset = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0f) * offsetModifier;
        transform.position = center + offset;
    }

    public void SetCenter(Vector3 newCenter)
    {
        center = newCenter;
    }

    public void SetOriginAngle(float x) {
        angle = x;
    }

    /// <summary>
    /// This sets the center before fading in. It triggers the angry-eye setup again, which restarts
    /// AttackPlayer.
    /// </summary>
    public void PublicFadeIn(Vector3 target)
    {
        center = target;
        StartCoroutine("FadeIn");
    }

    public void PublicFadeOut()
    {
        StartCoroutine("FadeOut");
    }

    public void UpdateCenter(Vector3 target)
    {
        center = target;
    }

    IEnumerator FadeIn() {
        if (spins) {
            yield return new WaitForSeconds(1f);
        }

        for (int i = 0; i <= 10; i++) { 
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
        circle.enabled = true;
        if (isAngry) {
            // Stopping first keeps repeated fade-ins from stacking several firing loops.
            StopCoroutine("AttackPlayer");
            StartCoroutine("AttackPlayer");
            speed = UnityEngine.Random.Range(0.0005f, 0.0015f);
            range = UnityEngine.Random.Range(5.1f, 6.9f);
        }
    }

    IEnumerator AttackPlayer()
    {
        while(!isDead)
        {
            Instantiate(spread, transform.position, Quaternion.identity);
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 2.5f));
        }
    }

    IEnumerator FadeOut() {
        circle.enabled = false;
        // Reverse of FadeIn; the collider goes off first and is not re-enabled here.
        for (int i = 10; i >= 0; i--) { 
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    //Blinks and Looks away from player (Eye opening animation)
    IEnumerator BlinkAndLook() {
        if (spins) {
            yield return new WaitForSeconds(3f);
        } else {
            yield return new WaitForSeconds(1.5f);
        }

        while(!isDead)
        {
            //Blink
            int blinks = UnityEngine.Random.Range(0, 3);
            for (int i = 0; i < blinks; i++) {
                this.animator.SetTrigger("isBlinking");
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.25f, 1f));
            }

            


            //Look
            switch(UnityEngine.Random.Range(1, 5)) {
                case 1:
                    HandleLook("lookRight", true);
                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.5f));
                    HandleLook("lookRight", false);
                    break;

                case 2:
                    HandleLook("lookLeft", true);
                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.5f));
                    HandleLook("lookLeft", false);
                    break;

                case 3:
                    HandleLook("lookUp", true);
                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.5f));
                    HandleLook("lookUp", false);
                    break;


                case 4:
                    HandleLook("lookDown", true);
                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.5f));
                    HandleLook("lookDown", false);
                    break;

                default: 

                    break;
            }

            // With no blinks and the shortest 0.5 s look, a cycle still takes 1 s.
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void HandleLook(string direction, bool isActive) {
        this.animator.SetBool(direction, isActive);
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        if (health <= 0f && !isDead)
        {
            this.isDead = true;
            circle.enabled = false;

            HandleWeaponPickups(dropRate, 10);
            HandleScore(score);
            Explode();
            this.hit.Play();
        } else {
            StartCoroutine(Flash());
        }
    }
}
