// KnightMK1, a level boss: the knight with its two side turrets, the cyclopes and caterpillars it sends, its yellow
// bullets and the pixels its death clip scatters. Built into its EnemyGroup's sub-group.
using UnityEngine;

public static partial class Bosses
{
    static Enemy BuildKnightMK1(GameObject parent)
    {
        KnightMK1 knight = Prefabs.Child<KnightMK1>(parent, "KnightMK1", new Vector3(0, 2.25f));
        GameObject go = knight.gameObject;
        // SlowSpawn opens it to hits as it comes down.
        knight.enableColliderOnVisible = false;
        knight.GetComponent<Rigidbody2D>().gravityScale = 0;
        knight.cyclopes = Enemies.Get("Cyclops3");
        knight.caterpillarRight = Enemies.Get("Caterpillar");
        knight.caterpillarLeft = Enemies.Get("Caterpillar");
        knight.yellowBullet = Enemies.EnemyBullet();
        knight.spread = Enemies.Spread();
        knight.pixels = LevelScenes.Pixel();
        knight.maxPXLCount = 20;
        knight.spawnPoint = Prefabs.Child(go, "Spawn Point", new Vector3(0, -0.2f)).transform;
        knight.mainTurret = Prefabs.Child(go, "Main Turret", new Vector3(0, -0.3f)).transform;
        // The death clip bursts into pixels before Death removes the knight.
        knight.GetComponent<Animator>().AddEvent("isDead", 0.3f, "HandlePXLs");
        foreach (bool left in new[] { true, false })
        {
            TurretMK1 turret = Prefabs.Child<TurretMK1>(go, left ? "Turret Left" : "Turret Right", new Vector3(left ? -0.4f : 0.4f, -0.1f), null, typeof(BoxCollider2D));
            turret.gameObject.tag = Enemy.ENEMY_TAG;
            // Both colliders its script turns off as it dies are its own size, round its shoot point.
            turret.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
            turret.GetComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.1f, -0.1f), new Vector2(0.1f, -0.1f), new Vector2(0.1f, 0.1f), new Vector2(-0.1f, 0.1f) };
            turret.isLeft = left;
            turret.spread = Enemies.Spread();
            turret.shootPoint = Prefabs.Child(turret.gameObject, "Shoot Point", new Vector3(0, -0.1f)).transform;
            if (left)
            {
                knight.TurretLeft = turret.gameObject;
                knight.spreadPointLeft = turret.shootPoint;
            }
            else
            {
                knight.TurretRight = turret.gameObject;
                knight.spreadPointRight = turret.shootPoint;
            }
        }
        return knight;
    }
}
