/*
 * Pickup that raises the player's bullet count to two when a Player-tagged collider enters its
 * trigger, then destroys itself. With isObject set it also bobs up and down each frame, and
 * UpgradePlayer is public so the upgrade can be applied directly.
 */
using UnityEngine;

public class DoubleShot : MonoBehaviour
{
    public bool isObject;

    float speed = 0.001f;
    float range = 6f;

    int newBulletCount = 2;

    CircleCollider2D circle;

    // Start is called before the first frame update
    void Start()
    {
        if (isObject)
        {
            circle = GetComponent<CircleCollider2D>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isObject)
        {
            SineFloat();
        }
    }

    void SineFloat()
    {
        transform.Translate(new Vector3(0, speed * Mathf.Sin(range * (Time.time / 4f)), 0));
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Player player = collision.GetComponent<Player>();
            UpgradePlayer(player);
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Only ever raises the count, so a player already at two or more keeps theirs; a collider
    /// without a Player component gets nothing.
    /// </summary>
    public void UpgradePlayer(Player player)
    {
        if (player && player.GetBulletCount() < newBulletCount)
        {
            player.SetBulletCount(newBulletCount);
        }
    }
}
