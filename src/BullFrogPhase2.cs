/*
 * Second-phase boss controller whose health only falls through EyeDamage messages sent by its
 * eyes. On reaching zero it fades the health bar, music and frown, waits 10 seconds, then removes
 * the whole boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BullFrogPhase2 : Boss
{
    public BullFrogFrown frown;

    private float maxHealth;

    private BullFrogPhase2() {
        // Health is set in the constructor so that Start records 270 as maxHealth.
        this.health = 270;
    }

    // Start is called before the first frame update
    void Start()
    {
        DisplayHealthBar();
        DisplayBossName();

        maxHealth = health;
    }

    public void EyeDamage(float damage)
    {
        health -= damage;

        UpdateHealthBar(health);

        if (health <= 0 && !isDead)
        {
            isDead = true;
            FadeOutHealthBar();
            StartCoroutine("Die");
        }
    }

    IEnumerator Die()
    {
        FadeOutBossMusic();
        // The manager is looked up before the wait, since this phase is destroyed along with it
        // afterward.
        BullFrogManager bullFrogManager = GetComponentInParent<BullFrogManager>();

        frown.StartFadeOut();

        yield return new WaitForSeconds(10f);

        // Destroying the manager's GameObject also destroys all of its children, including this
        // phase.
        Destroy(bullFrogManager.gameObject);
    }
}
