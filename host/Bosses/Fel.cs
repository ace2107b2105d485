// Fel: the winged boss with its wisp swarm, scythes, lasers, screech and bat-swarm attacks, then (phase 2) the dive, the
// blanks and the two feet whose legs grow out behind them and fire.
using System.Collections.Generic;
using UnityEngine;

public static partial class Bosses
{
    static GameObject BuildFel()
    {
        Fel fel = Boss<Fel>("Fel", "FEL", 300, typeof(CircleCollider2D), typeof(ParticleSystem));
        GameObject go = fel.gameObject;
        // Fel and its wisps turn their colliders on and off themselves.
        fel.enableColliderOnVisible = false;
        fel.dropRate = 100;
        fel.whiteOut = WhiteOut();
        fel.redWisp = WispPrefab("Red Wisp");
        fel.blackWisp = WispPrefab("Black Wisp");
        fel.scythe = Scythe();
        fel.scytheSpawnPoints = new List<Vector3> { new Vector3(-1.2f, 0.8f), new Vector3(0, 0.9f), new Vector3(1.2f, 0.8f) };
        fel.blankSpawnPointsDiagonal = Line(new Vector3(-1.6f, 1f), new Vector3(0.4f, -0.25f), 6);
        fel.blankSpawnPointsFullScreen = Line(new Vector3(-1.8f, 1f), new Vector3(0.6f, -0.3f), 6);
        fel.blankSpawnPointsTop = Line(new Vector3(-1.6f, 1f), new Vector3(0.4f, 0), 8);
        fel.blankSpawnPointsMiddle = Line(new Vector3(-1.6f, 0), new Vector3(0.4f, 0), 8);
        fel.laserBulletController = Shot(go, "Laser Bullets", 0.2f, 4);
        fel.randomShotController = Shot(go, "Random Shot", 0.3f, 8, typeof(UbhRandomShot));
        fel.screechAttackController = Shot(go, "Screech Shot", 0.4f, 10, typeof(UbhRandomShot));
        fel.felsLaser = Laser(go, "Fel's Laser", new Vector3(0, -0.1f));
        fel.felsSecondLaser = Laser(go, "Fel's Second Laser", new Vector3(0, -0.1f));
        fel.felsLaser.gameObject.AddComponent<SpriteRenderer>().enabled = false;
        fel.felsSecondLaser.gameObject.AddComponent<SpriteRenderer>().enabled = false;

        // The danger zone round the feet: two particle clouds over a hurting area.
        fel.wispDangerZone = Prefabs.Make<DamageArea>("Wisp Danger Zone", null, null, typeof(PolygonCollider2D)).gameObject;
        fel.wispDangerZone.GetComponent<PolygonCollider2D>().isTrigger = true;
        Particles(fel.wispDangerZone, "Danger Zone Left");
        Particles(fel.wispDangerZone, "Danger Zone Right");

        // The bat swarm: wisp bullets that fly at the ship from both sides and from below.
        fel.wispBulletWarningLeft = fel.wispBulletWarningRight = fel.wispBulletWarningUp =
            Prefabs.Make<WarningSign>("Wisp Bullet Warning", null, w =>
            {
                w.objectToSpawn = Enemies.Tracer();
                w.warningTime = 0.8f;
            }, typeof(AudioSource)).gameObject;
        fel.batsObjectPool = Prefabs.Make<GameObjectPool>("Bats Pool").gameObject;
        fel.batFollowPoints = new List<Transform>();
        for (int i = 0; i < 4; i++)
        {
            fel.batFollowPoints.Add(Prefabs.Child(go, "Bat Follow Point " + i, new Vector3(-0.6f + 0.4f * i, 0.1f * (i % 2))).transform);
        }
        fel.felBlank = FelBlank();
        fel.felFoot = FelFootPrefab(fel.felBlank);
        EntitySoundManager sonar = Prefabs.Add<EntitySoundManager>(Prefabs.Child(go, "Sonar", Vector3.zero));
        sonar.gameObject.AddComponent<AudioSource>();
        sonar.gameObject.AddComponent<AudioSource>();
        fel.entitySoundManager = sonar;
        AutoFill(fel);
        return go;
    }

    static List<Vector3> Line(Vector3 start, Vector3 step, int count)
    {
        var points = new List<Vector3>();
        for (int i = 0; i < count; i++)
        {
            points.Add(start + step * i);
        }
        return points;
    }

    /// <summary>The white-out over the screen, with Fel hanging in it (the second fade) and its particles.</summary>
    static GameObject WhiteOut()
    {
        FadeInHandler whiteOut = Prefabs.Make<FadeInHandler>("White Out");
        Particles(whiteOut.gameObject, "White Out Particles");
        FadeInHandler hanging = Prefabs.Child<FadeInHandler>(whiteOut.gameObject, "Fel Hanging", Vector3.zero);
        hanging.fadeInOnStart = false;
        return whiteOut.gameObject;
    }

    /// <summary>A wisp of the swarm: its collider comes on at the end of its fade-in clip.</summary>
    static GameObject WispPrefab(string name)
    {
        Wisp wisp = Prefabs.Make<Wisp>(name, Enemy.ENEMY_TAG, w => w.score = 10, typeof(ParticleSystem));
        wisp.GetComponent<CircleCollider2D>().enabled = false;
        wisp.enableColliderOnVisible = false;
        wisp.GetComponent<Animator>().AddEvent("", 1.1f, "EnableCollider");
        Drops(wisp);
        return wisp.gameObject;
    }

    /// <summary>The scythe: its entry clip starts it spinning, then it is thrown at the ship.</summary>
    static GameObject Scythe()
    {
        FelsScythe scythe = Prefabs.Make<FelsScythe>("Fel's Scythe", Enemy.ENEMY_TAG, s => s.force = 60f, typeof(Rigidbody2D), typeof(ParticleSystem));
        scythe.GetComponent<Rigidbody2D>().gravityScale = 0;
        scythe.GetComponent<CircleCollider2D>().isTrigger = true;
        scythe.spin = scythe.gameObject.AddComponent<AudioSource>();
        scythe.fire = scythe.gameObject.AddComponent<AudioSource>();
        scythe.scytheSparkle = Prefabs.Make<OneOffSprite>("Scythe Sparkle").gameObject;
        scythe.GetComponent<Animator>().AddEvent("", 0.5f, "StartRotating");
        return scythe.gameObject;
    }

    /// <summary>A blank: a burst that hurts the ship, then goes.</summary>
    static GameObject FelBlank()
    {
        OneOffSprite blank = Prefabs.Make<OneOffSprite>("Fel Blank", null, b => b.lifetime = 0.4f, typeof(DamageArea), typeof(CircleCollider2D));
        blank.GetComponent<CircleCollider2D>().isTrigger = true;
        // Its burst, not half a unit: blanks land within y of plus or minus 1.25 (Fel.BlankAttack), so the bottom row stays clear.
        blank.GetComponent<CircleCollider2D>().radius = 0.2f;
        return blank.gameObject;
    }

    /// <summary>A foot and the leg segment it lets grow behind it (each segment makes the next as a copy of itself).</summary>
    static GameObject FelFootPrefab(GameObject blank)
    {
        FelFoot foot = Prefabs.Make<FelFoot>("Fel Foot");
        foot.felBlank = blank;
        FelLeg leg = Prefabs.Make<FelLeg>("Fel Leg", Enemy.ENEMY_TAG);
        leg.GetComponent<CircleCollider2D>().isTrigger = true;
        // Half the 0.15 that parts the segments (FelLeg.FixedUpdate): the chain hurts along its line, not half a unit round it.
        leg.GetComponent<CircleCollider2D>().radius = 0.075f;
        leg.shootRight = Shot(leg.gameObject, "Shoot Right", 0.1f, 1);
        leg.shootLeft = Shot(leg.gameObject, "Shoot Left", 0.1f, 1);
        leg.shootRight.GetComponentInChildren<UbhLinearShot>().m_angle = 270;
        leg.shootLeft.GetComponentInChildren<UbhLinearShot>().m_angle = 90;
        leg.shootRandomRight = Shot(leg.gameObject, "Shoot Random Right", 0.1f, 1, typeof(UbhRandomShot));
        leg.shootRandomLeft = Shot(leg.gameObject, "Shoot Random Left", 0.1f, 1, typeof(UbhRandomShot));
        leg.shootAtPlayer = Shot(leg.gameObject, "Shoot At Player", 0.1f, 1, typeof(UbhLinearLockOnShot));
        leg.felLeg = leg;
        Drops(leg);
        foot.felLeg = leg;
        return foot.gameObject;
    }
}
