using UnityEngine;

/// <summary>
/// A drone bullet aims at a given target and is released to the drone pools, not the main shot
/// pools.
/// </summary>
public class PlayerDroneBullet : PlayerBullet
{
    public Transform target;
    public float speed;

    private PlayerDronesManager _playerDronesManager;

    public override void Init() {
        _playerDronesManager = FindObjectOfType<PlayerDronesManager>();
    }

    // Overloaded to be able to pass target information
    public void FireBullet(Transform target) {
        this.target = target;
        FireBullet();
    }

    // A bit overly strict on if target exists, but we are playing with pooling.
    public override void FireBullet() {
        // With no target, such as after the enemy dies or leaves range, the bullet returns to the
        // pool at once.
        if (Rigidbody2D && target) {
            transform.LookAt2D(target);
            Rigidbody2D.velocity = Vector2.zero;
            Rigidbody2D.AddForce((target.transform.position - transform.position).normalized * speed);
            BoxCollider2D.enabled = true;
        } else {
            ReleaseBullet();
        }
    }

    /// <summary>
    /// Firing waits for FireBullet(target), so enabling alone never launches an aimless shot.
    /// </summary>
    public override void OnEnable() {
        // Do nothing here, since we have an explicit FireBullet call.
    }

    protected override void ReleaseBullet() {
        // Clears the target so a reused bullet never aims at an old enemy.
        target = null;
        _playerDronesManager?.ReleaseBullet(gameObject);
    }
}
