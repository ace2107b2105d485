/*
 * An eye part driven from outside: public FadeIn, FadeOut, Blink and Roll change its alpha or
 * animator flags. Its own BlinkAndLook loop blinks, then glances in one of four random directions,
 * until isDead is set. Start disables its collider, and this class never turns it back on. Damage
 * is empty, so hits have no effect here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquidBossEye : Enemy
{
    private float angle;
    private float speed = 0.001f;
    private float range = 6f;
    private Vector3 center = new Vector3(0.0f, 0.0f, 0.0f);
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;

    public SquidBossEye() {
        health = 5;
        isDead = false;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        circle.enabled = false;
        StartCoroutine(BlinkAndLook());
    }


    public void FadeIn() {
        StartCoroutine(FadeInCoroutine());
    }

    public void FadeOut() {
        StartCoroutine(FadeOutCoroutine());
    }


    public void Blink(bool isClosed) {
        animator.SetBool("isClosed", isClosed);
    }

    public void Roll(bool isRolling) {
        animator.SetBool("isRolling", isRolling);
    }


    private IEnumerator FadeInCoroutine() {
        // FadeIn may be called before Start has run, so the renderer is fetched here if still
        // unset.
        if (sr == null) {
            sr = GetComponent<SpriteRenderer>();
        }
        // Eleven steps take alpha from 0 to 1, 0.1 s apart, about 1.1 s in total, and
        // FadeOutCoroutine runs the same steps in reverse.
        for (int i = 0; i <= 10; i++) {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator FadeOutCoroutine() {
        for (int i = 10; i >= 0; i--) {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator BlinkAndLook() {

        while(!isDead) {
            // blinks is fixed at 1, so each cycle fires one blink trigger followed by a 0.25 to 1
            // s pause.
            int blinks = 1;
            for (int i = 0; i < blinks; i++) {
                animator.SetTrigger("isBlinking");
                yield return new WaitForSeconds(Random.Range(0.25f, 1.0f));
            }

            // The int overload of Random.Range excludes its upper bound, so this gives 1 to 4, one
            // value per case.
            switch(Random.Range(1,5)) {
                case 1:
                    HandleLook("lookRight", true);
                    // Each glance holds its animator bool for 0.5 to 2.5 s and then clears it, and
                    // a 0.5 s rest follows before the next cycle.
                    yield return new WaitForSeconds(Random.Range(0.5f, 2.5f));
                    HandleLook("lookRight", false);
                    break;
                case 2:
                    HandleLook("lookLeft", true);
                    yield return new WaitForSeconds(Random.Range(0.5f, 2.5f));
                    HandleLook("lookLeft", false);
                    break;
                case 3:
                    HandleLook("lookUp", true);
                    yield return new WaitForSeconds(Random.Range(0.5f, 2.5f));
                    HandleLook("lookUp", false);
                    break;
                case 4:
                    HandleLook("lookDown", true);
                    yield return new WaitForSeconds(Random.Range(0.5f, 2.5f));
                    HandleLook("lookDown", false);
                    break;
            }
            yield return new WaitForSeconds(0.5f);

        }
    }

    private void HandleLook(string direction, bool isActive) {
        animator.SetBool(direction, isActive);
    }


    public override void Damage(float damage)
    {
    }

    private IEnumerator Flash() {
        int count = 0;
        while (count < 2) {
            sr.material.SetFloat("_FlashAmount", 1.0f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0.0f);
            yield return new WaitForSeconds(0.035f);
            count++;
        }
    }

    private IEnumerator Die() {
        animator.SetBool("isDead", true);
        yield return new WaitForSeconds(0.417f); // Anim Length
        Destroy(gameObject);
    }
}
