/*
 * A spinning projectile that speeds up, marks its launch with a sparkle, then flies toward where
 * the player stood and removes itself after its particles fade. StartRotating begins the sequence,
 * and Update turns the object by the current rotateSpeed each frame. It ignores damage and hurts
 * any Player or Ally it touches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FelsScythe : Enemy
{
    public float score;
    public float rotateSpeed;
    public float force;

    public GameObject scytheSparkle;

    public AudioSource spin;
    public AudioSource fire;

    private Rigidbody2D rigidbody2D;

    public float rotateSpeedMax = 125f;

    public FelsScythe()
    {
        isDead = false;
        health = 0;
    }

    void Start()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
    }

    public void StartRotating()
    {
        StartCoroutine(IncreaseRotateSpeed());
    }

    private IEnumerator IncreaseRotateSpeed()
    {
        // Starting from 0 with the default max of 125, this takes three steps and ends at 150
        // after about 0.3 seconds.
        while (rotateSpeed < rotateSpeedMax)
        {
            rotateSpeed += 50;
            yield return new WaitForSeconds(0.1f);
        }

        spin.Play();

        Instantiate(scytheSparkle, transform.position, Quaternion.identity);

        yield return new WaitForSeconds(0.25f);

        // The target is sampled once, 0.25 seconds before launch, so a moving player can leave
        // that spot.
        Vector3 playerPosition = FindObjectOfType<Player>().transform.position;
        
        yield return new WaitForSeconds(0.25f);

        spin.Stop();

        fire.Play();

        // The direction is not normalized, so a player farther away gets a stronger push.
        rigidbody2D.AddForce((playerPosition - transform.position) * force);

        yield return new WaitForSeconds(1f);

        ParticleSystem particles = GetComponent<ParticleSystem>();
        particles.Stop();

        // Emission is stopped, and the object waits, checking every 0.2 seconds, until no live
        // particles remain.
        while (particles.particleCount > 0)
        {
            yield return new WaitForSeconds(0.2f);
        }

        Destroy(gameObject);
    }

    public override void Damage(float damage)
    {
        return;
    }

    private IEnumerator Flash()
    {
        yield return new WaitForSeconds(0.1f);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
    }

    void Update()
    {
        // A negative z angle turns clockwise, at rotateSpeed degrees per second.
        transform.Rotate(0, 0, -rotateSpeed * Time.deltaTime);
    }
}
