// Calamaro (SquidBoss): the squid with its eye, lasers, eggs, orbiting pink eyes and the flyers' warnings, and the final
// form it turns into at 30% health (fog, blackout, rings of eyes, the eyeball shot).
using System.Collections.Generic;
using UnityEngine;

public static partial class Bosses
{
    static GameObject BuildSquidBoss()
    {
        SquidBoss squid = Boss<SquidBoss>("SquidBoss", "CALAMARO", 300, typeof(CircleCollider2D));
        GameObject go = squid.gameObject;
        // The squid, its form and its eyes turn their colliders on and off themselves.
        squid.enableColliderOnVisible = false;
        squid.score = 1000;
        squid.dropRate = 100;
        // Screeches 0-2, big spread 3, laser 4, sine wave 5, spare 6, move 7 (the indices the script plays).
        for (int i = 0; i < 8; i++)
        {
            go.AddComponent<AudioSource>();
        }
        SquidBossEye eye = Prefabs.Child<SquidBossEye>(go, "Eye", new Vector3(0, 0.15f));
        eye.gameObject.tag = Enemy.ENEMY_TAG;
        eye.enableColliderOnVisible = false;
        Prefabs.Set(squid, "_squidBossEye", eye);
        Prefabs.Set(squid, "_sineWaveShot", Shot(go, "Sine Wave Shot", 0.1f, 5, typeof(UbhSinWaveBulletNwayShot)));
        Prefabs.Set(squid, "_randomIncrementalShot", Shot(go, "Random Incremental Shot", 0.3f, 8, typeof(UbhRandomShot)));
        squid.multiShot = Shot(go, "Multi Shot", 0.2f, 12, typeof(UbhRandomShot));
        squid.laserScript = Laser(go, "Laser Right", new Vector3(0.1f, 0));
        squid.laserScript1 = Laser(go, "Laser Left", new Vector3(-0.1f, 0));
        squid.spreadShootPoint = Prefabs.Child(go, "Spread Shoot Point", new Vector3(0, -0.1f)).transform;
        squid.blackout = BlackoutPrefab();
        squid.laserGlow = Sprite("Laser Glow");
        squid.pinkEye = PinkEye();
        squid.sineSpread = squid.dumbSpread = squid.bigSpread = Enemies.Spread();
        squid.squidBossFade = Prefabs.Make<SpiderFade>("Squid Boss Fade").gameObject;
        squid.spiderEggs = Enemies.Get("SpiderEgg");
        squid.explosions = new[] { ExplosionSprite() };

        // The warning marks a spot below the screen; the flyer it lets out shoots up through it.
        SquidBossFlyer flyer = Prefabs.Make<SquidBossFlyer>("Squid Boss Flyer", Enemy.ENEMY_TAG, f => f.force = 150f, typeof(Rigidbody2D));
        flyer.GetComponent<Rigidbody2D>().gravityScale = 0;
        flyer.GetComponent<CircleCollider2D>().isTrigger = true;
        squid.squidBossFlyerWarning = Prefabs.Make<WarningSign>("Squid Boss Flyer Warning", null, w =>
        {
            w.objectToSpawn = flyer.gameObject;
            w.warningTime = 1f;
        }, typeof(AudioSource)).gameObject;

        squid.finalForm = SquidFinalForm();
        AutoFill(squid);
        return go;
    }

    static GameObject SquidFinalForm()
    {
        SquidBossFinalForm form = Prefabs.Make<SquidBossFinalForm>("Squid Boss Final Form", Enemy.ENEMY_TAG, null, typeof(CircleCollider2D));
        GameObject go = form.gameObject;
        // Its collider is off until the roar has played.
        go.GetComponent<CircleCollider2D>().enabled = false;
        form.enableColliderOnVisible = false;
        // The intro roar (its length sets when the form can be hit) and the move sound.
        form.gameObject.AddComponent<AudioSource>().clip = AudioClip.Create("Final Form Roar", 3f);
        form.gameObject.AddComponent<AudioSource>();
        Particles(go, "Particles");
        form.fogSpawnerRight = FogSpawnerPrefab();
        form.fogSpawnerLeft = FogSpawnerPrefab();
        form.blackout = BlackoutPrefab();
        form.pinkEye = PinkEye();
        form.eyeBallShot = Shot(go, "Eyeball Shot", 0.5f, 6, typeof(UbhSinWaveBulletNwayShot));
        form.explosions = new List<GameObject> { ExplosionSprite() };
        form.explosionPointsParent = ExplosionPoints(go);
        Prefabs.Set(form, "bossExplosion", BossExplosion(go));
        Drops(form);
        Enemies.Layer(go, Enemies.EnemyLayer);
        return go;
    }

    /// <summary>A beam child (EnemyLaser) that hurts the ship it reaches.</summary>
    static EnemyLaser Laser(GameObject parent, string name, Vector3 localPosition)
    {
        EnemyLaser laser = Prefabs.Child<EnemyLaser>(parent, name, localPosition, l => l.mask = 1 << MainScene.PlayerLayer, typeof(LineRenderer));
        laser.fireMat = new Material();
        laser.preFireMat = new Material();
        laser.GetComponent<LineRenderer>().positionCount = 2;
        return laser;
    }

    static GameObject BlackoutPrefab()
    {
        return Prefabs.Make<Blackout>("Blackout").gameObject;
    }

    static GameObject FogSpawnerPrefab()
    {
        return Prefabs.Make<FogSpawner>("Fog Spawner", null, null, typeof(ParticleSystem)).gameObject;
    }

    /// <summary>A plain sprite prefab (glow, flash...).</summary>
    static GameObject Sprite(string name)
    {
        GameObject go = Engine.CreatePrefab(name);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static GameObject pinkEye;

    /// <summary>The pink eye that orbits the squid (an Eye that spins about its centre).</summary>
    static GameObject PinkEye()
    {
        if (pinkEye == null)
        {
            Eye eye = Prefabs.Make<Eye>("Pink Eye", Enemy.ENEMY_TAG, e =>
            {
                e.spins = true;
                e.score = 50;
            }, typeof(AudioSource));
            eye.spread = Enemies.Spread();
            // Its collider is off until it has faded in.
            eye.GetComponent<CircleCollider2D>().enabled = false;
            eye.enableColliderOnVisible = false;
            Drops(eye);
            pinkEye = eye.gameObject;
        }
        return pinkEye;
    }
}
