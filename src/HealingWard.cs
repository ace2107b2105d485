/*
 * A ward that heals nearby objects on the layers in its mask every half second while its health
 * stays above zero. It destroys itself after 8 seconds, or at once when a lethal hit adds its
 * score.
 */
using System.Collections;
using UnityEngine;

public class HealingWard : Enemy
{
    public LayerMask mask;
    public float range = .35f;
    public int score = 50;
    private SpriteRenderer sr;
    private bool isDead;

    public HealingWard() {
        health = 5f;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        StartCoroutine("Heal");
        StartCoroutine("Death");
    }

    IEnumerator Heal() {
        // The condition is tested only after each full pass, so the first heal comes 0.5 s after
        // Start.
        while (health > 0f) {
            yield return new WaitForSeconds(.5f);
            Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, range, mask);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i] != null) {
                    // SendMessage invokes every method named Heal that takes this argument on the
                    // hit object's components, for example Block.Heal, which caps health at its
                    // starting value.
                    hits[i].gameObject.SendMessage("Heal", 5f);
                }
            }
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();

        if (health <= 0f && !isDead) {
            GameVarsObject.Score += score;
            isDead = true;
            Destroy(this.gameObject);
        } else {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++) {
            sr.enabled = false;
            yield return new WaitForSeconds(.025f);
            sr.enabled = true;
            yield return new WaitForSeconds(.025f);
        }
    }

    IEnumerator Death() {
        yield return new WaitForSeconds(8f);
        Destroy(this.gameObject);
    }
}
