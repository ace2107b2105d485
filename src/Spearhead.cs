/*
 * An enemy that moves toward a point below it at the same x and removes itself once it drops to y
 * -1.5 or dies. On death it stops both side shot controllers, spawns a small explosion and
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spearhead : Enemy
{
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private GameObject camera;

    public UbhShotCtrl shotLeft;
    public UbhShotCtrl shotRight;

    public Spearhead()
    {
        health = 3;
        isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();

        camera = GameObject.FindGameObjectWithTag("MainCamera");

        StartCoroutine("FlyDown");
    }

    IEnumerator FlyDown()
    {
        Vector3 target = new Vector3(transform.position.x, -2f, 0f);
        // t grows by 0.0003 per step and is passed with the current position; the loop ends on the
        // y check, before the -2 target is reached, or as soon as isDead is set.
        for (float i = 0; transform.position.y > -1.5f && !isDead; i+= 0.0003f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, target, i);
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(gameObject);
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();

        // The !isDead check makes death handling run only once, even if hits keep arriving.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            animator.SetBool("isDead", true);
            Explode();
        }
        //flash
        else
        {
            StartCoroutine(Flash());
        }

    }

    public override void Explode()
    {
        shotLeft.StopShotRoutineAndPlayingShot();
        shotRight.StopShotRoutineAndPlayingShot();
        _explosionController.Explode(transform, _explosionController.explosionPoolSmall, explosionColor);
        Destroy(this.gameObject);
    }
}
