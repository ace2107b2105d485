/*
 * A projectile that damages a player or ally it touches and removes itself on any collision or
 * after deathTime seconds, letting its particle trail die out before the object is destroyed.
 */
using System.Collections;
using UnityEngine;

public class DoubleTracer : MonoBehaviour
{
    private bool isDead;
    private CircleCollider2D circle;
    public float deathTime;
    public ParticleSystem particles;
    public SpriteRenderer spriteRenderer;

    private void Start()
    {
        circle = GetComponent<CircleCollider2D>();
        StartCoroutine(DestroyDoubleTracer(deathTime));
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            // SendMessage calls a method named Damage on the components of the hit object.
            collision.gameObject.SendMessage("Damage");
        }

        circle.enabled = false;
        isDead = true;
        StartCoroutine(DestroyDoubleTracer());
    }


    private IEnumerator DestroyDoubleTracer(float waitTime = 0f)
    {
        yield return new WaitForSeconds(waitTime);
        circle.enabled = false;
        spriteRenderer.enabled = false;
        if (particles != null)
        {
            if (particles.isPlaying)
            {
                particles.Stop();
            }

            // Waits for particles already emitted to finish, so the trail fades instead of
            // vanishing at once.
            yield return new WaitUntil(() => { return !particles.IsAlive(); });
        }

        Destroy(this.gameObject);
    }
}
