// The Hive boss prefab (BossManager's "TheHive"): the hive with its swarm, segments and shots, and the queen it releases in phase 2.
using System.Collections.Generic;
using UnityEngine;

public static partial class Bosses
{
    static GameObject BuildTheHive()
    {
        TheHive hive = Boss<TheHive>("TheHive", "THE HIVE", 450, typeof(RotateConstantly));
        GameObject go = hive.gameObject;
        // The hive and its segments open to hits only when the hive says so, not on becoming visible.
        hive.enableColliderOnVisible = false;
        hive.dropRate = 100;
        hive.workerBee = Enemies.Get("WorkerBee");
        hive.wasp = Enemies.Get("Wasp");
        hive.hiveFragments = Prefabs.Make<OneOffSprite>("Hive Fragments").gameObject;
        hive.buggoSpawnLocation = Prefabs.Child(go, "Queen Spawn Location", new Vector3(0, -0.2f)).transform;
        hive.particles = Particles(go, "Hive Particles");
        hive.hiveIdle = Prefabs.Child(go, "Hive Idle", Vector3.zero).AddComponent<AudioSource>();
        // RingAttack stops the ring after 3.5 s: it repeats until then.
        hive.ringShot = Shot(go, "Ring Shot", 0.5f, 16);
        hive.ringShot.m_loop = true;
        hive.thinShot = Shot(go, "Thin Shot", 0.2f, 5);
        hive.stingerShot = Shot(go, "Stinger Shot", 0.2f, 3, typeof(UbhLinearLockOnShot));

        HiveSwarm swarm = Prefabs.Make<HiveSwarm>("Hive Swarm");
        swarm.mainHiveParticles = Particles(swarm.gameObject, "Main Hive Particles");
        swarm.darkerHiveParticles = Particles(swarm.gameObject, "Darker Hive Particles");
        swarm.buzzing = Prefabs.Child(swarm.gameObject, "Buzzing", Vector3.zero).AddComponent<AudioSource>();
        hive.hiveSwarm = swarm.gameObject;

        // Eight comb segments around the hive: 30 health each, and each one destroyed costs the hive 30.
        for (int i = 0; i < 8; i++)
        {
            float angle = i * Mathf.Deg2Rad * 45;
            HiveSegment segment = Prefabs.Child<HiveSegment>(go, "Segment " + i, new Vector3(Mathf.Cos(angle), Mathf.Sin(angle)) * 0.3f);
            segment.gameObject.tag = Enemy.ENEMY_TAG;
            segment.enableColliderOnVisible = false;
            segment.theHive = hive;
            segment.deathShot = Shot(segment.gameObject, "Death Shot", 0.1f, 4);
            segment.shotTarget = Prefabs.Child(segment.gameObject, "Shot Target", new Vector3(0, -0.2f)).transform;
            segment.explosionPointsParent = ExplosionPoints(segment.gameObject);
        }

        hive.theQueen = BuildTheQueen();
        AutoFill(hive);
        return go;
    }

    static GameObject BuildTheQueen()
    {
        TheQueen queen = Prefabs.Make<TheQueen>("TheQueen", Enemy.ENEMY_TAG, null, typeof(ParticleSystem));
        GameObject go = queen.gameObject;
        queen.enableColliderOnVisible = false;
        queen.health = 240;
        queen.score = 800;
        queen.dropRate = 100;
        Drops(queen);
        // Its trail outlives the explosions, so the hive's death (run on the queen) ends before the queen goes.
        ParticleSystem.MainModule main = go.GetComponent<ParticleSystem>().main;
        main.startLifetime = 4f;
        queen.wings = Part(go, "Wings").GetComponent<SpriteRenderer>();
        queen.stingerShot = Shot(go, "Stinger Shot", 0.3f, 3, typeof(UbhLinearLockOnShot));
        queen.sideShot = Shot(go, "Side Shot", 0.3f, 4);
        queen.upwardShot = Shot(go, "Upward Shot", 0.3f, 4, typeof(UbhRandomShot));
        queen.spinShot = Shot(go, "Spin Shot", 0.1f, 12);
        queen.waspSting = Prefabs.Child(go, "Wasp Sting", Vector3.zero).AddComponent<AudioSource>();
        queen.spinShotSound = Prefabs.Child(go, "Spin Shot Sound", Vector3.zero).AddComponent<AudioSource>();
        queen.explosionPointsParent = ExplosionPoints(go);
        Prefabs.Set(queen, "bossExplosion", BossExplosion(go));
        Enemies.Layer(go, Enemies.EnemyLayer);
        return go;
    }
}
