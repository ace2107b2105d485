/*
 * Healing effect placed under an enemy that adds amountToHeal to the parent Enemy after each
 * lifeSpan wait. It then stops its particles and removes itself 3 s later.
 */
using System.Collections;
using UnityEngine;

public class EnemyHealing : MonoBehaviour
{
    public float lifeSpan = 1f;
    public float amountToHeal = 0.25f;

    private bool renew = true;
    private ParticleSystem particles;
    
    // Start is called before the first frame update
    void Start()
    {
        particles = GetComponentInChildren<ParticleSystem>();
        StartCoroutine("Die");
    }

    private IEnumerator Die()
    {
        // Each Renew call during a wait grants one more cycle: one extra heal and lifeSpan more
        // seconds.
        while (renew)
        {
            renew = false;
            yield return new WaitForSeconds(lifeSpan);
            HealParentEnemy();
        }
        particles.Stop();
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }
    
    private void HealParentEnemy()
    {
        Enemy enemy = GetComponentInParent<Enemy>();
        if (!enemy.isDead && enemy.health > 0f && enemy.healable)
        {
            enemy.health += amountToHeal;
        }
    }

    public void Renew()
    {
        renew = true;
    }
}
