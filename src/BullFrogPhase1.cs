using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BullFrogPhase1 : Boss
{
    private float maxHealth;

    /// <summary>
    /// Starting health; Start copies it into maxHealth before any damage.
    /// </summary>
    private BullFrogPhase1() {
        this.health = 150;
    }

    // Start is called before the first frame update
    void Start()
    {
        DisplayHealthBar();
        DisplayBossName();
        PlayBossMusic(null, 0.25f);

        maxHealth = health;
    }

    public void EyeDamage(float damage)
    {
        // Each eye forwards its own damage here, so the boss bar drains as the eyes do.
        health -= damage;

        UpdateHealthBar(health);

        // Health can keep dropping after zero; only the first hit there starts Die.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            FadeOutHealthBar();
            StartCoroutine("Die");
        }
    }

    IEnumerator Die()
    {
        BullFrogManager bullFrogManager = GetComponentInParent<BullFrogManager>();

        // Waits for the eye death effects to play before the next phase appears.
        yield return new WaitForSeconds(10f);

        bullFrogManager.SpawnNextPhase();

        // The phase is destroyed only after its successor has been spawned.
        Destroy(gameObject);
    }
}
