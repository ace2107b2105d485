/*
 * A mid-boss whose Init takes its starting health from the base class, records it as the maximum
 * and starts one coroutine. That coroutine moves the boss to a start point, then loops: it fires
 * each shot controller in turn, waits for that volley to end, and moves across the screen. On the
 * first hit that drops health to zero, Damage stops the coroutine and every shot. Death then
 * disables the collider, grants pickups and score, fades the sprites and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DevilsPulpit : MidBoss
{
    private MoveToAnimationCurve _moveToAnimationCurve;
    
    [SerializeField] private List<UbhShotCtrl> _attacks;

    private float _moveTime = 3;
    
    private float _maxHealth;
    
    private Coroutine _movementRoutine;
    
    public override void Init()
    {
        base.Init();
        // This must follow base.Init, which is what sets health; otherwise the maximum would be
        // wrong.
        _maxHealth = health;
        _moveToAnimationCurve = GetComponent<MoveToAnimationCurve>();
        _movementRoutine = StartCoroutine(Attack());
    }

    private IEnumerator Attack()
    {
        yield return _moveToAnimationCurve.MoveToPoint(gameObject);
        
        while (!isDead)
        {
            foreach (var shotCtrl in _attacks)
            {
                shotCtrl.StartShotRoutine(0);
                yield return new WaitUntil(() => !shotCtrl.shooting && !isDead);
                // Example: health 75 of 150 gives 0.5 * 3 = 1.5, so 2.5 is passed; the value falls
                // from 4 at full health toward 1 as health drops.
                float percentHealth = health / _maxHealth * _moveTime;
                yield return _moveToAnimationCurve.MoveToPoint(gameObject, GetNextPosition(), 1 + percentHealth);
            }

            yield return new WaitForSeconds(1);
        }
        
    }

    private Vector3 GetNextPosition()
    {
        float x = 1;

        // This flips sides each move: right of centre goes to -1, and anything else, including
        // exactly 0, goes to 1.
        if(transform.position.x > 0) x = -1;
        
        return new Vector3(x, Random.Range(0.25f, 0.65f), transform.position.z);
    }
    
    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        if (health <= 0 && !isDead)
        {
            isDead = true;
            StopCoroutine(_movementRoutine);
            foreach (var shotCtrl in _attacks)
            {
                shotCtrl.StopShotRoutineAndPlayingShot();
            }
            StartCoroutine(Death());
        }
        else
        {
            StartCoroutine(Flash());
        }
    }
    
    private IEnumerator FadeOut()
    {
        // Counts 10 down to 0 to step alpha from 1.0 to 0 over eleven 0.35 s waits; at least three
        // flash renderers are needed.
        int i = 10;
        while (i >= 0)
        {
            flashSpriteRenderers[0].material.color = new Color(1, 1, 1, 0.1f * i);
            flashSpriteRenderers[1].material.color = new Color(1, 1, 1, 0.1f * i);
            flashSpriteRenderers[2].material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.35f);
            i--;
        }
    }
    
    private IEnumerator Death()
    {
        _boxCollider2D.enabled = false;

        HandleWeaponPickups(1);
        HandleScore(500);
        flashSpriteRenderers[0].material.GetColor("_FlashColor");

        yield return StartCoroutine(FadeOut());
        Destroy(gameObject);
    }
    
}
