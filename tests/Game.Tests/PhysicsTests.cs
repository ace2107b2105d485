using UnityEngine;
using Xunit;

public class PhysicsTests
{
    [Fact]
    public void PlayerBulletHitsAnEnemyOnceThenLeavesTheViewAndSwitchesOffItsCollider()
    {
        TestWorld.Start();
        Scenes.MainCamera();
        Enemy enemy = null;
        PlayerBullet bullet = null;
        Engine.Build(() =>
        {
            GameObject enemyObject = new GameObject("Enemy") { tag = Enemy.ENEMY_TAG };
            enemyObject.transform.position = new Vector3(0f, 2f, 0f);
            enemyObject.AddComponent<CircleCollider2D>();
            enemy = Prefabs.Add<Enemy>(enemyObject);

            GameObject bulletObject = new GameObject("Bullet");
            bulletObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
            bulletObject.AddComponent<BoxCollider2D>().isTrigger = true;
            bulletObject.AddComponent<SpriteRenderer>();
            bullet = Prefabs.Add<PlayerBullet>(bulletObject);
            // Fired on enable as a force: 10 units a second after the first fixed step.
            bullet.bulletSpeed = new Vector2(0f, 500f);
        });

        // The trigger reaches the enemy's collider and sends it the bullet's damage, once while they overlap.
        Assert.True(Engine.RunUntil(() => enemy.health < 5f, 1f));
        Assert.InRange(bullet.transform.position.y, 1f, 1.3f);
        Engine.Run(0.05f);
        Assert.Equal(4f, enemy.health);

        // No shot manager takes it back, so it flies on; past the top of the view (y 1.8) it gets OnBecameInvisible.
        BoxCollider2D box = bullet.GetComponent<BoxCollider2D>();
        Assert.True(box.enabled);
        Assert.True(Engine.RunUntil(() => !box.enabled, 1f));
        Assert.InRange(bullet.transform.position.y, 2.3f, 2.6f);
        Assert.False(bullet.GetComponent<SpriteRenderer>().isVisible);
    }
}
