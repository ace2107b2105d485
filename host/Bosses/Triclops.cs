// Triclops: a level boss (its EnemyGroup is one of LevelManager's bosses): head and eyes, two hands that squeeze, shoot
// finger guns, snap and open, and (below 200 health) the two phase-2 hands that slam.
using UnityEngine;

public static partial class Bosses
{
    static Enemy BuildTriclops(GameObject parent)
    {
        Triclops triclops = Prefabs.Child<Triclops>(parent, "Triclops", new Vector3(0, 0.8f), null,
            typeof(FollowAnimationCurve), typeof(MoveToAnimationCurve), typeof(CircleCollider2D));
        GameObject go = triclops.gameObject;
        triclops.bossName = "TRICLOPS";
        triclops.health = 400;
        triclops.GetComponent<FollowAnimationCurve>().animationCurve = Sway(0.2f, 0.05f, 6f);
        triclops.explosionPointsParent = ExplosionPoints(go);
        triclops.bossExplosion = BossExplosion(go);
        Prefabs.Set(triclops, "_soundManager", Sounds(go, "Snap", "Roar Fill"));
        Prefabs.Set(triclops, "_headAnimator", Part(go, "Head").GetComponent<Animator>());
        Prefabs.Set(triclops, "_eyeAnimator", Part(go, "Eyes").GetComponent<Animator>());
        foreach (int phase in new[] { 1, 2 })
        {
            foreach (bool right in new[] { true, false })
            {
                TriclopsHand hand = TriclopsHand(go, (right ? "Right" : "Left") + " Hand Phase " + phase, right ? 1 : -1);
                hand.gameObject.SetActive(phase == 1);
                Prefabs.Set(triclops, "_" + (right ? "right" : "left") + "HandPhase" + phase, hand);
            }
        }
        AutoFill(triclops);
        return triclops;
    }

    /// <summary>A hand at its side (side 1 right, -1 left) with the points its attacks move it to.</summary>
    static TriclopsHand TriclopsHand(GameObject parent, string name, int side)
    {
        TriclopsHand hand = Prefabs.Child<TriclopsHand>(parent, name, new Vector3(side * 0.9f, -0.3f), null,
            typeof(FollowAnimationCurve), typeof(MoveToAnimationCurve));
        hand.GetComponent<FollowAnimationCurve>().animationCurve = Sway(0.05f, 0.1f, 3f);
        Prefabs.Set(hand, "_explosionPointsParent", ExplosionPoints(hand.gameObject));
        Vector3[] points =
        {
            new Vector3(0.4f, 0.2f), new Vector3(0.7f, -0.5f), new Vector3(0.6f, -0.2f), new Vector3(0.55f, -0.1f),
            new Vector3(0.3f, -0.4f), new Vector3(0.8f, -1f), new Vector3(0.9f, -0.3f), new Vector3(0.5f, -0.6f),
        };
        string[] fields =
        {
            "_randomShotMoveTo", "_squeezeShotMoveTo", "_fingerGunShotMoveTo", "_fingerGunFireMoveTo",
            "_holeShotMoveTo", "_slamShotMoveTo", "_slamShotResetMoveTo", "_diamondShotMoveTo",
        };
        for (int i = 0; i < fields.Length; i++)
        {
            // Points in the boss's frame, mirrored for the left hand.
            Vector3 at = new Vector3(side * points[i].x, points[i].y);
            Prefabs.Set(hand, fields[i], Prefabs.Child(parent, name + " " + fields[i].TrimStart('_'), at).transform);
        }
        return hand;
    }
}
