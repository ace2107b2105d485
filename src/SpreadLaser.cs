/*
 * An enemy orb that turns into a spinning laser source, run by three coroutines started together
 * in Start. After timeBeforeRotating it turns on rotateConstantly. After timeBeforeFiring it sets
 * rotateSpeed to 10 and starts the laser's pre-fire. After deathTime it stops the laser, fades out
 * and destroys itself. Trigger contact damages Player or Ally objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class SpreadLaser : MonoBehaviour
{
    public float deathTime = 10f;
    public float timeBeforeRotating = 2f;
    public float timeBeforeFiring = 2f;
    public EnemyLaser enemyLaser;
    public RotateConstantly rotateConstantly;
    public ParticleSystem particles;

    SpriteRenderer spriteRenderer;
    CircleCollider2D circle;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        
        StartCoroutine(StartRotating());
        StartCoroutine(FireEnemyLaser());
        StartCoroutine(Death());
    }

    private IEnumerator StartRotating()
    {
        yield return new WaitForSeconds(timeBeforeRotating);
        rotateConstantly.isRotating = true;
    }
    
    private IEnumerator FireEnemyLaser()
    {
        yield return new WaitForSeconds(timeBeforeFiring);
        // This overwrites whatever rotate speed the RotateConstantly component had, from the
        // moment the laser fires.
        rotateConstantly.rotateSpeed = 10f;
        enemyLaser.StartPreFire();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player" || other.gameObject.tag == "Ally")
        {
            other.gameObject.SendMessage("Damage");
        }
    }

    private IEnumerator Death()
    {
        yield return new WaitForSeconds(deathTime);
        enemyLaser.StopFiring();
        // The collider is switched off first so the orb deals no contact damage while fading.
        circle.enabled = false;
        yield return new WaitForSeconds(0.5f);
        particles.Stop();
        spriteRenderer.enabled = false;
        // Polls every 0.1 s until the stopped particles have all died, so the effect is not cut
        // off.
        while (particles.particleCount > 0)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(this.gameObject);
    }
}
