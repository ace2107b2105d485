/*
 * Floating enemy with 5 health that bobs up and down. Unless it is killed first, after countdown
 * seconds it spawns its explosion effect, hides itself and fires its shot controller's pattern. A
 * hit that is not lethal flashes the sprite. A lethal hit plays a short death and destroys the
 * object after 0.1 s. isDead gates both the burst and the bobbing.
 */
using System.Collections;
using UnityEngine;

public class BulletBomb : Enemy
{
    public UbhShotCtrl shotController;
    public float countdown = 4f;

    public GameObject redCoverExplosion;
    private ParticleSystem particles;
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private GameObject camera;

    private BulletBomb()
    {
        health = 5f;
        isDead = false;
    }

    private void Start()
    {
        particles = GetComponentInChildren<ParticleSystem>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        // Started by name, so the string must match the coroutine's method name exactly.
        StartCoroutine("Explode");
    }

    private IEnumerator Explode()
    {
        yield return new WaitForSeconds(countdown);
        // A bomb killed before the countdown ends never bursts, so its shot pattern never fires.
        if (!isDead)
        {
            Instantiate(redCoverExplosion, this.transform.position, Quaternion.identity);
            // The sprite and collider go; the object stays so the shot controller can fire, and
            // DestroyBulletBomb is left to remove it.
            sr.enabled = false;
            circle.enabled = false;
            shotController.StartShotRoutine();
        }
    }

    public void DestroyBulletBomb()
    {
        Destroy(this.gameObject);
    }
    
    private void Update()
    {
        // Move in a sinusoidal motion
        if (!isDead && !GameIsPaused())
            SineMovement();
    }
    
    private void SineMovement()
    {
        // Each call moves it 0.0025 * sin(2t) units, so the vertical bob repeats every π seconds,
        // about 3.14 s.
        this.transform.Translate(new Vector3(0f, 0.0025f * Mathf.Sin(2 * Time.time), 0f));
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        
        // The isDead check stops a second lethal hit from restarting Die; hits after death fall
        // through to Flash.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
        }
        else
        {
            StartCoroutine("Flash");
        }
    }

    private IEnumerator Flash()
    {
        // Two on/off pulses of 0.035 s each, 0.14 s of flashing per hit.
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(0.035f);
        }
    }
    
    private IEnumerator Die()
    {
        Instantiate(redCoverExplosion, this.transform.position, Quaternion.identity);
        sr.enabled = false;
        circle.enabled = false;
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }
}
