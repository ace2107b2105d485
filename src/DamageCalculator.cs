/*
 * Acts as a target that never dies and only counts the damage it takes. In TotalDamage mode each
 * hit rewrites the display. In DPS mode a once-per-second coroutine shows the totals, resets them
 * and keeps the best second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageCalculator : Enemy
{
    public enum CalculationType
    {
        TotalDamage,
        DPS
    }

    public CalculationType calculationType;
    public TextMesh hitsMesh;
    public TextMesh damageMesh;
    public TextMesh dpsHighMesh;

    public int hitsTaken;
    public float damageTaken;

    private float _dpsHighest;


    private void Start()
    {
        _boxCollider2D = GetComponent<BoxCollider2D>();

        if (calculationType == CalculationType.DPS)
        {
            StartCoroutine(CalculateDamagePerSecond());
        }
    }

    public override void Damage(float damage)
    {
        // Health and canTakeDamage are not checked, so the target keeps counting indefinitely.
        damageTaken += damage;

        PlayEnemyHitSound();

        hitsTaken += 1;

        if (calculationType == CalculationType.TotalDamage)
        {
            damageMesh.text = damageTaken.ToString();
            hitsMesh.text = hitsTaken.ToString();
        }

        StartCoroutine(Flash());
    }

    private IEnumerator CalculateDamagePerSecond()
    {
        // Example: three hits of 2 within the second show 6 damage and 3 hits, and 6 becomes the
        // high if it beats the previous best.
        yield return new WaitForSeconds(1);

        if (damageTaken > _dpsHighest)
        {
            _dpsHighest = damageTaken;
            dpsHighMesh.text = _dpsHighest.ToString();
        }

        damageMesh.text = damageTaken.ToString();
        damageTaken = 0;

        hitsMesh.text = hitsTaken.ToString();
        hitsTaken = 0;

        // Each pass starts a new instance of itself, so the loop runs for the object's lifetime.
        StartCoroutine(CalculateDamagePerSecond());
    }
}
