/*
 * A projectile that ends when it reaches the height destroyAtY or when it hits something. Touching
 * the player or an ally deals damage. On collision it hides itself and waits for its particles to
 * finish. Reaching the height instead also fires the optional fireOnDeath shot and waits for it to
 * end before destroying the object.
 */
using System.Collections;
using UnityEngine;

public class Stinger : MonoBehaviour
{
    public float deathTime = 10.0f;
    public float destroyAtY = -1.25f;
    public UbhShotCtrl fireOnDeath;
    private bool isDead;
    private SpriteRenderer spriteRenderer;
    private ParticleSystem particles;
    private CircleCollider2D circle;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        particles = GetComponent<ParticleSystem>();
        circle = GetComponent<CircleCollider2D>();

        StartCoroutine(DestroyStingerAtY(destroyAtY));
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }

        // Setting isDead also releases the wait in DestroyStingerAtY, which then runs its particle
        // stop and death shot as well.
        isDead = true;
        StartCoroutine(DestroyStinger());
    }

    private IEnumerator StopParticles()
    {
        if (particles != null)
        {
            if (particles.isPlaying)
            {
                particles.Stop();
            }

            yield return new WaitUntil(() => { return !particles.IsAlive(); });
        }
    }

    private IEnumerator FireBulletsOnDeath()
    {
        if (fireOnDeath != null)
        {
            fireOnDeath.StartShotRoutine(0);

            // Holds until the shot controller reports that it has stopped shooting.
            yield return new WaitUntil(() => { return !fireOnDeath.shooting; });
        }

        yield return null;
    }

    private IEnumerator DestroyStingerAtY(float y)
    {
        yield return new WaitUntil(() =>
        {
            // Distance is measured to the point at the stinger's own x and height y; coming within
            // 0.2 units counts as arrived.
            return (BezierCurveManager.GetAbsoluteDistanceBetweenPoints(transform.position,
                        new Vector3(transform.position.x, y, 0)) <= .2f ||
                    isDead);
        });
        // Particle stop and death shot run together, then the stinger is gone.
        yield return new WaitForAll(new [] {StopParticles(), FireBulletsOnDeath()});
        Destroy(gameObject);
    }

    private IEnumerator DestroyStinger(float waitTime = 0f)
    {
        // Hidden and non-colliding at once, so the stinger cannot hit again while its particles
        // fade.
        spriteRenderer.enabled = false;
        circle.enabled = false;

        yield return new WaitForAll(new [] {StopParticles()});

        Destroy(this.gameObject);
    }
}
