// Buggo, the hive's old second phase (nothing in the game spawns it now): the parent holding Buggo, the chain of
// armoured segments it spawns around its attack point, their side and centre shots and the orange blank each appears with.
using UnityEngine;

public static partial class Bosses
{
    static GameObject BuildBuggo()
    {
        // The segments join Buggo under this parent, which Buggo searches for them.
        GameObject root = Engine.CreatePrefab("Buggo Parent");
        Buggo buggo = Prefabs.Child<Buggo>(root, "Buggo", Vector3.zero, null, typeof(CircleCollider2D));
        buggo.gameObject.tag = Enemy.ENEMY_TAG;
        buggo.parent = root;
        buggo.attackPoint = Prefabs.Make<AttackPoint>("Attack Point").gameObject;

        BuggoSegment segment = Prefabs.Make<BuggoSegment>("Buggo Segment", Enemy.ENEMY_TAG, null, typeof(ParticleSystem));
        // Hidden and closed to hits until Buggo has shown the whole chain.
        segment.enableColliderOnVisible = false;
        segment.sr = segment.GetComponent<SpriteRenderer>();
        segment.sr.enabled = false;
        segment.circle = segment.GetComponent<CircleCollider2D>();
        segment.circle.enabled = false;
        segment.sideShot = Shot(segment.gameObject, "Side Shot", 0.1f, 2);
        segment.centerShot = Shot(segment.gameObject, "Center Shot", 0.1f, 1, typeof(UbhLinearLockOnShot));
        segment.orangeBlank = Prefabs.Make<Blank>("Orange Blank", null, b => b.deathTime = 0.2f).gameObject;
        segment.explosionPointsParent = ExplosionPoints(segment.gameObject);
        Drops(segment);
        Enemies.Layer(segment.gameObject, Enemies.EnemyLayer);
        buggo.buggoSegment = segment.gameObject;
        Drops(buggo);
        return root;
    }
}
