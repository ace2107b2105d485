using UnityEngine;

/// <summary>
/// Sits on a part of an enemy that has its own collider: damage sent to the part, and the player's
/// contact with it, go to relayTo.
/// </summary>
public class DamageRelay : MonoBehaviour
{
    public Enemy relayTo;

    void Awake()
    {
        if (!relayTo)
        {
            relayTo = GetComponentInParent<Enemy>();
        }
    }

    public void Damage(float damage)
    {
        relayTo.Damage(damage);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        relayTo.OnCollisionEnter2D(collision);
    }
}
