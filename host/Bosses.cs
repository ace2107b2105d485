// The boss prefabs: BossManager's (Buddy, Ogre, Vaktern, SquidBoss "Calamaro", LaughingDevil "Gojin", Fel, DeathComet,
// TheHive) as the boss objects it instantiates, and the level bosses (Triclops, BullFrog, KnightMK1, DevilsPulpit) as the
// EnemyGroup prefabs LevelManager instantiates. Parts, shots, clip events and inspector events as the prefab files hold them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Bosses
{
    /// <summary>The names Get knows: BossManager's keys first, then the level bosses.</summary>
    public static readonly string[] Names =
    {
        "Buddy", "Ogre", "Vaktern", "Calamaro", "Gojin", "Fel", "DeathComet", "TheHive",
        "Triclops", "BullFrog", "KnightMK1", "DevilsPulpit",
    };

    /// <summary>
    /// Built prefabs, keyed by the lower-cased name passed to Get. A destroyed prefab compares
    /// equal to null under Unity's object equality, so a stale entry is rebuilt instead of
    /// returned. Aliases cache apart: Get("Calamaro") and Get("SquidBoss") build and keep two
    /// separate prefabs even though both use BuildSquidBoss.
    /// </summary>
    static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

    /// <summary>
    /// The comparer ignores case, so "ogre" finds BuildOgre. Triclops, KnightMK1 and DevilsPulpit
    /// go through Group, which wraps the boss in an EnemyGroup. BullFrog's builder makes its own
    /// group object. VakternEye, Buggo and SquidHeart can be built here but are not in Names.
    /// </summary>
    static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase)
    {
        { "Buddy", BuildBuddy },
        { "Ogre", BuildOgre },
        { "Vaktern", BuildVaktern },
        { "Calamaro", BuildSquidBoss },
        { "SquidBoss", BuildSquidBoss },
        { "Gojin", BuildLaughingDevil },
        { "LaughingDevil", BuildLaughingDevil },
        { "Fel", BuildFel },
        { "DeathComet", BuildDeathComet },
        { "TheHive", BuildTheHive },
        { "VakternEye", BuildVakternEye },
        { "Triclops", () => Group("Triclops", BuildTriclops) },
        { "BullFrog", BuildBullFrog },
        { "KnightMK1", () => Group("KnightMK1", BuildKnightMK1) },
        { "DevilsPulpit", () => Group("DevilsPulpit", BuildDevilsPulpit) },
        { "Buggo", BuildBuggo },
        { "SquidHeart", BuildSquidHeart },
    };

    /// <summary>
    /// A boss prefab by name (BossManager key or class name, any case); the level bosses come as
    /// their EnemyGroup prefab. Built once, rebuilt after Engine.Reset destroyed it.
    /// </summary>
    public static GameObject Get(string name)
    {
        // Lower-casing makes every spelling of a name share one cache slot. A null name throws
        // here, before any lookup.
        string key = name.ToLowerInvariant();
        if (cache.TryGetValue(key, out GameObject prefab) && prefab != null)
        {
            return prefab;
        }
        // The builder lookup uses the name as given, relying on the case-insensitive comparer. A
        // name with no builder throws KeyNotFoundException, and nothing is cached.
        prefab = builders[name]();
        // The layer is applied once per build, before caching, so later calls that hit the cache
        // do not repeat it.
        Enemies.Layer(prefab, Enemies.EnemyLayer);
        cache[key] = prefab;
        return prefab;
    }

    /// <summary>Fills a BossManager's eight boss slots.</summary>
    public static void Fill(BossManager manager)
    {
        // Each slot goes through Get, so filling several managers hands them all the same cached
        // prefabs rather than fresh copies.
        manager.buddy = Get("Buddy");
        manager.ogre = Get("Ogre");
        manager.vaktern = Get("Vaktern");
        manager.calamaro = Get("Calamaro");
        manager.gojin = Get("Gojin");
        manager.fel = Get("Fel");
        manager.deathComet = Get("DeathComet");
        manager.theHive = Get("TheHive");
    }

    /// <summary>The boss health bar on a canvas: frame, delay bar, health bar (the first three child Images).</summary>
    public static BossHealthBar HealthBar(GameObject canvas)
    {
        // The order of the three Image calls is the child order BossHealthBar reads. Swapping two
        // calls swaps which image acts as frame, delay or health.
        GameObject bar = Prefabs.Ui(canvas, "Boss Health Bar", new Vector3(0, 1.3f));
        Prefabs.Image(bar, "Frame", Vector3.zero, Color.white);
        Prefabs.Image(bar, "Delay", Vector3.zero, Color.white);
        Prefabs.Image(bar, "Health", Vector3.zero, Color.white);
        return Prefabs.Add<BossHealthBar>(bar);
    }

    // ---- the bosses ----

    static T Boss<T>(string name, string bossName, float health, params Type[] extra) where T : Boss
    {
        // Boss is the shared start for every BossManager boss and both BullFrog phases. It creates
        // the tagged object with the extra components, then sets name, music and health. It also
        // adds the pickup, the explosion points and the hidden explosion. Callers set score,
        // dropRate and their own parts afterwards.
        T boss = Prefabs.Make<T>(name, Enemy.ENEMY_TAG, null, extra);
        boss.bossName = bossName;
        boss.bossMusic = AudioClip.Create(name + " Theme", 120f);
        boss.health = health;
        Drops(boss);
        boss.explosionPointsParent = ExplosionPoints(boss.gameObject);
        boss.bossExplosion = BossExplosion(boss.gameObject);
        return boss;
    }

    /// <summary>The big explosion a boss shows where it dies: off until then, gone 2 s after.</summary>
    static GameObject BossExplosion(GameObject boss)
    {
        GameObject explosion = Prefabs.Child(boss, "Boss Explosion", Vector3.zero);
        explosion.AddComponent<SpriteRenderer>();
        explosion.AddComponent<OneOffSprite>().lifetime = 2f;
        explosion.SetActive(false);
        return explosion;
    }

    static GameObject BuildBuddy()
    {
        // Buddy has 400 health. The extra components give it spin, sway and an entry move, with a
        // circle collider for hits.
        Buddy buddy = Boss<Buddy>("Buddy", "BUDDY", 400, typeof(RotateConstantly), typeof(FollowAnimationCurve), typeof(MoveToAnimationCurve), typeof(CircleCollider2D));
        GameObject go = buddy.gameObject;
        // Sway(0.4f, 0.1f, 6f) drifts 0.4 units to each side and 0.1 up over a 6 second round.
        go.GetComponent<FollowAnimationCurve>().animationCurve = Sway(0.4f, 0.1f, 6f);
        var lines = new List<LineRenderer>();
        for (int i = 0; i < 4; i++)
        {
            // Each tentacle reaches out along its wiggling direction from the body.
            GameObject wiggle = Prefabs.Child(go, "Tentacle Direction " + i, Vector3.zero);
            // Rotations of 0, 90, 180 and 270 degrees point the four tentacle directions along the
            // four axes.
            wiggle.transform.rotation = Quaternion.Euler(0, 0, 90 * i);
            // The target sits under the rotated direction object, so it turns with it.
            GameObject target = Prefabs.Child(wiggle, "Target", Vector3.zero);
            // The tentacle hangs off the body, not off the direction object. It does not rotate
            // with it and only follows it through wiggleDir and targetDir.
            BuddyTentacle tentacle = Prefabs.Child<BuddyTentacle>(go, "Tentacle " + i, Vector3.zero);
            tentacle.length = 6;
            tentacle.targetDist = 0.08f;
            tentacle.smoothSpeed = 0.02f;
            tentacle.trailSpeed = 100f;
            tentacle.wiggleSpeed = 4f;
            tentacle.wiggleMagnitude = 20f;
            tentacle.wiggleDir = wiggle.transform;
            tentacle.targetDir = target.transform;
            tentacle.LineRenderer = Prefabs.Child(tentacle.gameObject, "Line", Vector3.zero).AddComponent<LineRenderer>();
            tentacle.FillLineRenderer = Prefabs.Child(tentacle.gameObject, "Fill Line", Vector3.zero).AddComponent<LineRenderer>();
            // Private serialized fields are set by name, so the string must match the field name
            // exactly.
            Prefabs.Set(tentacle, "_endPointTransform", Prefabs.Child(tentacle.gameObject, "End Point", Vector3.zero).transform);
            // Each tentacle adds its outline and then its fill, so _lineRenderers ends with eight
            // entries in pairs per tentacle.
            lines.Add(tentacle.LineRenderer);
            lines.Add(tentacle.FillLineRenderer);
        }
        Prefabs.Set(buddy, "_lineRenderers", lines);
        BuddyEye eye = Prefabs.Child<BuddyEye>(go, "Eye", Vector3.zero);
        Prefabs.Set(eye, "_movementThreshold", new Vector2(0.03f, 0.03f));
        Prefabs.Set(buddy, "_eyeAnimator", eye.GetComponent<Animator>());
        Prefabs.Set(buddy, "_soundManager", Sounds(go, "Hurt", "Dying"));
        // AutoFill runs after every explicit assignment, so it only gives placeholders to fields
        // that are still empty.
        AutoFill(buddy);
        return go;
    }

    static GameObject BuildOgre()
    {
        // The Ogre has 250 health; it is worth 500 points and always drops at dropRate 100.
        Ogre ogre = Boss<Ogre>("Ogre", "OGRE", 250, typeof(CircleCollider2D));
        GameObject go = ogre.gameObject;
        ogre.score = 500;
        ogre.dropRate = 100;
        ogre.xScale = 0.5f;
        ogre.yScale = 0.1f;
        // Four yells and the death roar: StartShotControllerShotRoutine and ExplodeFromParent index them.
        for (int i = 0; i < 6; i++)
        {
            go.AddComponent<AudioSource>();
        }
        ogre.explosions = new[] { ExplosionSprite() };
        // The left hand is built first, at x -0.8, then the right at x 0.8, both 0.3 below the
        // body.
        foreach (bool left in new[] { true, false })
        {
            OgreHand hand = Prefabs.Child<OgreHand>(go, left ? "Left Hand" : "Right Hand", new Vector3(left ? -0.8f : 0.8f, -0.3f),
                null, typeof(CircleCollider2D), typeof(MoveToAnimationCurve), typeof(FollowAnimationCurve));
            // Tagging each hand as an enemy makes it a hit target of its own, with its own score,
            // drops and explosion.
            hand.gameObject.tag = Enemy.ENEMY_TAG;
            hand.isLeftHand = left;
            hand.score = 100;
            hand.dropRate = 50;
            hand.explosions = new[] { ExplosionSprite() };
            hand.smallEnergyPickup = LevelScenes.Pickup();
            FollowAnimationCurve follow = hand.GetComponent<FollowAnimationCurve>();
            follow.animationCurve = Sway(0.1f, 0.1f, 3f);
            // This is the same FollowAnimationCurve whose curve was just set, so the hand's field
            // and the component stay one object.
            Prefabs.Set(hand, "_followAnimationCurve", follow);
            Prefabs.Set(hand, "ogre", ogre);
            // The hand is auto-filled before it is stored on the Ogre. The Ogre's own AutoFill at
            // the end sees leftHand and rightHand already set and leaves them alone.
            AutoFill(hand);
            Prefabs.Set(ogre, left ? "leftHand" : "rightHand", hand);
        }
        AutoFill(ogre);
        return go;
    }

    static GameObject BuildVaktern()
    {
        // Vaktern has 600 health; FadeInHandler is told to fade in on start.
        Vaktern vaktern = Boss<Vaktern>("Vaktern", "VAKTERN", 600, typeof(FadeInHandler), typeof(CircleCollider2D));
        GameObject go = vaktern.gameObject;
        vaktern.GetComponent<FadeInHandler>().fadeInOnStart = true;
        Prefabs.Set(vaktern, "_soundManager", Sounds(go, "Fall", "Shot 3", "Phase Switch"));
        var phases = new VakternPhase[3];
        // Phases are built from the third down to the first so that phases[p + 1] already exists
        // when phase p links its _nextPhase. In the other order the link would stay null.
        for (int p = 2; p >= 0; p--)
        {
            // Each phase sits lower on the screen; its segments fly in to their places around it.
            VakternPhase phase = Prefabs.Child<VakternPhase>(go, "Phase " + (p + 1), new Vector3(0, 0.6f - 0.2f * p), null,
                typeof(FollowAnimationCurve), typeof(MoveToAnimationCurve));
            phase.GetComponent<FollowAnimationCurve>().animationCurve = Sway(0.3f, 0.05f, 5f);
            phase.targetTransform = Prefabs.Child(phase.gameObject, "Target", Vector3.zero).transform;
            GameObject eye = Prefabs.Child(phase.gameObject, "Eye", Vector3.zero);
            eye.AddComponent<SpriteRenderer>();
            Prefabs.Set(phase, "_eyeAnimator", eye.AddComponent<Animator>());
            GameObject particles = Prefabs.Child(phase.gameObject, "Particles", Vector3.zero);
            particles.AddComponent<ParticleSystem>();
            particles.SetActive(false);
            Prefabs.Set(phase, "_particles", particles);
            var attacks = new List<VakternPhaseAttack>();
            // Phase p gets p + 2 attacks: two, then three, then four. Each attack fires 4 + p
            // bullets. Loops alternate 1, 2, 1, 2 through a % 2.
            for (int a = 0; a <= p + 1; a++)
            {
                attacks.Add(new VakternPhaseAttack { shot = Shot(phase.gameObject, "Attack " + a, 0.4f, 4 + p), numberOfLoops = 1 + a % 2 });
            }
            Prefabs.Set(phase, "_phaseAttacks", attacks);
            GameObject segmentsParent = Prefabs.Child(phase.gameObject, "Segments", Vector3.zero);
            var segments = new List<VakternSegment>();
            for (int i = 0; i < 4; i++)
            {
                // Resting x values are (i - 1.5) * 0.3, giving -0.45, -0.15, 0.15 and 0.45 at y
                // 0.1. Each segment starts 2 units higher, at y 2.1, and moves down to its place
                // over 1 second.
                Vector3 place = new Vector3((i - 1.5f) * 0.3f, 0.1f);
                VakternSegment segment = Prefabs.Child<VakternSegment>(segmentsParent, "Segment " + i, place + new Vector3(0, 2f), null,
                    typeof(MoveToAnimationCurve), typeof(CircleCollider2D));
                // Segments are tagged enemies with 20 health each, so they take hits apart from
                // the phase that owns them.
                segment.gameObject.tag = Enemy.ENEMY_TAG;
                segment.health = 20;
                MoveToAnimationCurve move = segment.GetComponent<MoveToAnimationCurve>();
                move.storedDestination = place;
                move.storedDuration = 1f;
                segment.explosionPointsParent = ExplosionPoints(segment.gameObject);
                segment._flesh = Prefabs.Child(segment.gameObject, "Flesh", Vector3.zero);
                Prefabs.Child(segment._flesh, "Flesh Piece", Vector3.zero).AddComponent<SpriteRenderer>();
                // The flesh child starts inactive and is only shown by the segment's own code.
                segment._flesh.SetActive(false);
                segments.Add(segment);
            }
            Prefabs.Set(phase, "_vakternSegments", segments);
            // The last phase gets no next phase; its _nextPhase stays as the class leaves it.
            if (p < 2)
            {
                Prefabs.Set(phase, "_nextPhase", phases[p + 1]);
            }
            // Only phase 1 starts active; phases 2 and 3 wait inactive in the prefab.
            phase.gameObject.SetActive(p == 0);
            phases[p] = phase;
        }
        Prefabs.Set(vaktern, "_vakternPhase1", phases[0]);
        Prefabs.Set(vaktern, "_vakternPhase2", phases[1]);
        Prefabs.Set(vaktern, "_vakternPhase3", phases[2]);
        AutoFill(vaktern);
        return go;
    }

    static GameObject BuildLaughingDevil()
    {
        // Gojin has 600 health and is worth 1000 points. His AudioSource comes with the extra
        // components.
        LaughingDevil devil = Boss<LaughingDevil>("LaughingDevil", "GOJIN", 600, typeof(CircleCollider2D), typeof(AudioSource));
        GameObject go = devil.gameObject;
        devil.score = 1000;
        devil.dropRate = 100;
        devil.teeth = Part(go, "Teeth");
        devil.body = Part(go, "Body").GetComponent<SpriteRenderer>();
        // The body script sits on the same child as the body SpriteRenderer from Part, so both are
        // reached through one object.
        devil.bodyScript = devil.body.gameObject.AddComponent<LaughingDevilBody>();
        devil.bodyParticles = Particles(go, "Body Particles");
        // The tear forms in its clip, then falls from where it formed.
        devil.tearDrop = Prefabs.Make<TearSpawner>("Tear Spawner", null, t => t.tearDrop = ExplosionSprite()).gameObject;
        devil.demonFireParticles = Engine.CreatePrefab("Demon Fire");
        devil.demonFireParticles.AddComponent<ParticleSystem>();
        devil.demonFireParticles.AddComponent<UbhAutoDespawnParticle>();
        devil.gravitySpitShot = Shot(go, "Gravity Spit", 0.3f, 5, typeof(UbhRandomShot));

        // The clone, its bomb, the vortex, the portal and the mega bullet are separate prefabs,
        // not children of Gojin. Only references to them are kept on the boss and his hands.
        LaughingDevilClone clone = Prefabs.Make<LaughingDevilClone>("Gojin Clone", Enemy.ENEMY_TAG, null, typeof(CircleCollider2D));
        clone.health = 15;
        clone.score = 100;
        clone.smallEnergyPickup = LevelScenes.Pickup();
        clone.teeth = Part(clone.gameObject, "Teeth");
        Particles(clone.gameObject, "After Spread").gameObject.AddComponent<SpriteRenderer>();
        // Both materials are new blank Materials.
        clone.blackAfterSpreadParticle = new Material();
        clone.redAfterSpreadParticle = new Material();
        BulletBomb bomb = Prefabs.Make<BulletBomb>("Bullet Bomb", Enemy.ENEMY_TAG, null, typeof(CircleCollider2D));
        bomb.redCoverExplosion = ExplosionSprite();
        bomb.shotController = Shot(bomb.gameObject, "Bomb Burst", 0.2f, 6);
        Particles(bomb.gameObject, "Fuse");
        // The bomb's clip removes it once its burst has flown.
        bomb.GetComponent<Animator>().AddEvent("", bomb.countdown + 1.5f, "DestroyBulletBomb");
        clone.bulletBomb = bomb.gameObject;
        devil.gojinClone = clone.gameObject;
        // Get only layers the prefab it returns. These two prefabs sit outside Gojin's hierarchy,
        // so they are layered here by hand.
        Enemies.Layer(clone.gameObject, Enemies.EnemyLayer);
        Enemies.Layer(bomb.gameObject, Enemies.EnemyLayer);

        SwirlingVortex vortex = Prefabs.Make<SwirlingVortex>("Swirling Vortex");
        vortex.redCoverExplosion = ExplosionSprite();
        Prefabs.Set(vortex, "_ubhShotCtrl", Shot(vortex.gameObject, "Vortex Shot", 0.2f, 8));
        // The portal a hand summons: it sinks, bursts and leaves the vortex.
        VortexSpawner portal = Prefabs.Make<VortexSpawner>("Vortex Spawner", null, v =>
        {
            v.vortex = vortex.gameObject;
            v.redCoverExplosion = ExplosionSprite();
            v.speed = 20f;
        }, typeof(Rigidbody2D), typeof(CircleCollider2D));
        // With zero gravity scale the portal's body does not fall under physics gravity. Its 0.1
        // radius collider and the enemy bullet layer make it act like a shot.
        portal.GetComponent<Rigidbody2D>().gravityScale = 0;
        portal.GetComponent<CircleCollider2D>().radius = 0.1f;
        portal.gameObject.layer = Enemies.EnemyBulletLayer;
        Particles(portal.gameObject, "Projectiles");
        // The extra-type list adds one AudioSource and the next line adds a second, so the mega
        // bullet carries two.
        MegaBomb mega = Prefabs.Make<MegaBomb>("Mega Bullet", null, null, typeof(AudioSource));
        mega.gameObject.AddComponent<AudioSource>();
        mega.bombShot = Shot(mega.gameObject, "Mega Burst", 0.2f, 8);
        // Both hands point at the same portal and mega bullet prefabs. Only their names, the
        // "Left"/"Right" string and their x of ±1.14 differ.
        foreach (bool left in new[] { true, false })
        {
            LaughingDevilHand hand = Prefabs.Child<LaughingDevilHand>(go, left ? "Left Hand" : "Right Hand", new Vector3(left ? -1.14f : 1.14f, -0.6f),
                null, typeof(CircleCollider2D));
            hand.gameObject.tag = Enemy.ENEMY_TAG;
            hand.hand = left ? "Left" : "Right";
            hand.explosionPointsParent = ExplosionPoints(hand.gameObject);
            Particles(hand.gameObject, "Hand Particles");
            hand.vortex = portal.gameObject;
            hand.megaBullet = mega.gameObject;
            AutoFill(hand);
            if (left)
            {
                devil.leftHand = hand;
            }
            else
            {
                devil.rightHand = hand;
            }
        }
        // Gojin is auto-filled last, after leftHand and rightHand are set, so those fields are
        // left as assigned.
        AutoFill(devil);
        return go;
    }

    static Enemy BuildDevilsPulpit(GameObject parent)
    {
        // The pulpit starts at y 2 inside the sub-group and moves to y 0.6 over 2 seconds.
        DevilsPulpit pulpit = Prefabs.Child<DevilsPulpit>(parent, "DevilsPulpit", new Vector3(0, 2f), null, typeof(MoveToAnimationCurve), typeof(BoxCollider2D));
        Prefabs.Set(pulpit, "_midBossDifficulty", MidBossDifficulty.Medium);
        MoveToAnimationCurve entry = pulpit.GetComponent<MoveToAnimationCurve>();
        entry.storedDestination = new Vector3(0, 0.6f);
        entry.storedDuration = 2f;
        // The pulpit and its two side pieces fade out together on death.
        pulpit.flashSpriteRenderers.Add(pulpit.GetComponent<SpriteRenderer>());
        pulpit.flashSpriteRenderers.Add(Part(pulpit.gameObject, "Left Wing").GetComponent<SpriteRenderer>());
        pulpit.flashSpriteRenderers.Add(Part(pulpit.gameObject, "Right Wing").GetComponent<SpriteRenderer>());
        AutoFill(pulpit);
        return pulpit;
    }

    /// <summary>A level boss's EnemyGroup prefab: one sub-group holding the boss, as LevelManager._bosses and the mid-boss list hold them.</summary>
    static GameObject Group(string name, Func<GameObject, Enemy> boss)
    {
        // Every group made here waits a delay of 1 and is marked as a boss group.
        EnemyGroup group = Prefabs.Make<EnemyGroup>(name + " Group", null, g => g.delay = 1f);
        group.isBossGroup = true;
        EnemySubGroup sub = Prefabs.Add<EnemySubGroup>(Prefabs.Child(group.gameObject, "Sub Group", Vector3.zero));
        // The builder receives the sub-group object as its parent, so the boss becomes a child of
        // the sub-group.
        Enemy enemy = boss(sub.gameObject);
        // The tag is set here for all three wrapped level bosses, whatever their builders did.
        enemy.gameObject.tag = Enemy.ENEMY_TAG;
        // The boss's name fades in as it comes into view.
        enemy.OnVisible.AddListener(Prefabs.Add<BossName>(Prefabs.Text(group.gameObject, "Boss Name", new Vector3(0, 0.3f), name.ToUpperInvariant()).gameObject).StartFadeIn);
        Drops(enemy);
        return group.gameObject;
    }

    // ---- shared parts ----

    static void Drops(Enemy enemy)
    {
        // Every Boss-built prefab and every wrapped level boss passes through here. The drop is
        // always the same LevelScenes pickup.
        enemy.smallEnergyPickup = LevelScenes.Pickup();
    }

    static GameObject ExplosionPoints(GameObject parent)
    {
        GameObject points = Prefabs.Child(parent, "Explosion Points", Vector3.zero);
        // The six points sit on a circle of radius 0.3 at angles of 0 to 5 radians, not spread
        // evenly. For example, point 1 is at about (0.162, 0.252). The points span roughly 286
        // degrees and leave a gap before a full turn.
        for (int i = 0; i < 6; i++)
        {
            Prefabs.Child(points, "Point " + i, new Vector3(Mathf.Cos(i) * 0.3f, Mathf.Sin(i) * 0.3f));
        }
        return points;
    }

    /// <summary>A SoundManager child whose AudioSource children answer to the given names.</summary>
    static SoundManager Sounds(GameObject parent, params string[] names)
    {
        // The child objects are named after the sounds, in the order given. The SoundManager is
        // added only after they exist.
        GameObject go = Prefabs.Child(parent, "Sounds", Vector3.zero);
        foreach (string name in names)
        {
            Prefabs.Child(go, name, Vector3.zero).AddComponent<AudioSource>();
        }
        return Prefabs.Add<SoundManager>(go);
    }

    /// <summary>A looping side-to-side drift: width and height in units, one round in period seconds.</summary>
    static CandyCoded.Vector3AnimationCurve Sway(float width, float height, float period)
    {
        // The keys are read as time, x, y, z. With Sway(0.4f, 0.1f, 6f) the drift reaches (0.4,
        // 0.1) at 1.5 s, the origin at 3 s, (-0.4, 0.1) at 4.5 s and the origin at 6 s. So y bobs
        // twice per side-to-side round.
        return Prefabs.Curve((0, 0, 0, 0), (period / 4, width, height, 0), (period / 2, 0, 0, 0), (3 * period / 4, -width, height, 0), (period, 0, 0, 0));
    }

    /// <summary>
    /// This one explosion prefab is shared by every explosions array and every redCoverExplosion.
    /// It is made again only once it has been destroyed.
    /// </summary>
    static GameObject explosionSprite;

    /// <summary>A one-off explosion sprite that removes itself, as the bosses' explosion arrays hold.</summary>
    static GameObject ExplosionSprite()
    {
        if (explosionSprite == null)
        {
            explosionSprite = Prefabs.Make<OneOffSprite>("Boss Explosion Sprite").gameObject;
        }
        return explosionSprite;
    }

    /// <summary>A child with blank art (SpriteRenderer, Animator).</summary>
    static GameObject Part(GameObject parent, string name)
    {
        GameObject go = Prefabs.Child(parent, name, Vector3.zero);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        return go;
    }

    static ParticleSystem Particles(GameObject parent, string name)
    {
        return Prefabs.Child(parent, name, Vector3.zero).AddComponent<ParticleSystem>();
    }

    /// <summary>
    /// This one bullet prefab is shared by every shot this class builds. It is rebuilt only if
    /// destroyed.
    /// </summary>
    static GameObject bullet;

    /// <summary>The pooled bullet the boss shots fire: like the enemies' Ubh bullet, it hurts the Player or an Ally it touches.</summary>
    public static GameObject Bullet()
    {
        if (bullet == null)
        {
            bullet = Prefabs.Make<UBHSpread>("Boss Bullet", null, null, typeof(CircleCollider2D), typeof(Rigidbody2D)).gameObject;
            bullet.AddComponent<UbhBullet>();
            bullet.GetComponent<Rigidbody2D>().gravityScale = 0;
            // The small 0.04 radius and zero gravity mean the bullet only moves as the shot
            // patterns drive it.
            bullet.GetComponent<CircleCollider2D>().radius = 0.04f;
            Enemies.Layer(bullet, Enemies.EnemyBulletLayer);
        }
        return bullet;
    }

    /// <summary>A shot controller child firing one burst (a linear shot unless another pattern is named) then waiting afterDelay.</summary>
    public static UbhShotCtrl Shot(GameObject parent, string name, float afterDelay = 0.3f, int bullets = 3, Type pattern = null)
    {
        // The controller sits on a child and its single pattern on a grandchild named after the
        // shot.
        GameObject go = Prefabs.Child(parent, name, Vector3.zero);
        UbhShotCtrl ctrl = Prefabs.Add<UbhShotCtrl>(go);
        // The pattern type must be a UbhBaseShot component. A type that is not a Component fails
        // in MakeGenericMethod, and any other component fails the cast.
        UbhBaseShot shot = (UbhBaseShot)AddPart(Prefabs.Child(go, name + " Pattern", Vector3.zero), pattern ?? typeof(UbhLinearShot));
        shot.m_bulletPrefab = Bullet();
        shot.m_bulletNum = bullets;
        // Each controller holds exactly one shot entry, so it fires the one burst and then waits
        // afterDelay.
        ctrl.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_shotObj = shot, m_afterDelay = afterDelay });
        return ctrl;
    }

    /// <summary>
    /// Serialized fields the builder left empty, filled as the prefab file holds them: shots, points,
    /// child objects and renderers as children named after the field.
    /// </summary>
    static void AutoFill(Component component)
    {
        GameObject go = component.gameObject;
        // The walk climbs base types only while they come from the component's own assembly, so
        // Unity's own base classes are never scanned. DeclaredOnly visits each level's fields
        // once, for example Ogre, then Boss, then Enemy.
        for (Type t = component.GetType(); t != null && t.Assembly == component.GetType().Assembly; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // A field counts as serialized when it is public or carries SerializeField, is not
                // readonly and is not marked NonSerialized.
                bool serialized = (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && !f.IsInitOnly && !f.IsNotSerialized;
                if (!serialized)
                {
                    continue;
                }
                object value = f.GetValue(component);
                // Leading underscores are dropped from the child name, so a field _particles gets
                // a child "particles". A null result means the field keeps its value.
                object filled = Fill(go, f.Name.TrimStart('_'), f.FieldType, value);
                if (filled != null)
                {
                    f.SetValue(component, filled);
                }
            }
        }
    }

    static Component AddPart(GameObject go, Type type)
    {
        // AddComponent<T> is called through reflection because the type is only known at run time.
        // An empty parameter list selects the generic overload that takes no arguments.
        return (Component)typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(type).Invoke(go, null);
    }

    static object Fill(GameObject go, string name, Type type, object value)
    {
        // A field counts as empty when it is null, a destroyed Unity object, or an array or list
        // with no items. Anything else is kept as it is.
        bool empty = value == null || (value is UnityEngine.Object o && o == null)
            || (value is ICollection c && c.Count == 0);
        if (!empty)
        {
            return null;
        }
        if (type == typeof(UbhShotCtrl))
        {
            // Placeholder shots use Shot's defaults: three linear bullets, then a 0.3 second wait.
            return Shot(go, name);
        }
        if (type == typeof(Transform))
        {
            // Placeholder Transforms sit 0.2 units below their owner, so they do not share its
            // centre.
            return Prefabs.Child(go, name, new Vector3(0, -0.2f)).transform;
        }
        if (type == typeof(GameObject))
        {
            // Placeholder objects start inactive, so the owner's code decides when they show.
            GameObject child = Prefabs.Child(go, name, Vector3.zero);
            child.SetActive(false);
            return child;
        }
        if (type == typeof(ParticleSystem) || type == typeof(LineRenderer) || type == typeof(SpriteRenderer)
            || type == typeof(Animator) || type == typeof(AudioSource))
        {
            // Each placeholder component gets its own child named after the field.
            return AddPart(Prefabs.Child(go, name, Vector3.zero), type);
        }
        if (type.IsSubclassOf(typeof(UbhBaseShot)))
        {
            return AddPart(Prefabs.Child(go, name, Vector3.zero), type);
        }
        if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
        {
            Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            // Collections of any element type except these four keep their empty value, since the
            // method returns null.
            if (element != typeof(UbhShotCtrl) && element != typeof(Transform) && element != typeof(GameObject) && element != typeof(LineRenderer))
            {
                return null;
            }
            IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            // Each element is filled as an empty value under a numbered name. A List<Transform>
            // field _points becomes children "points 0", "points 1" and "points 2".
            for (int i = 0; i < 3; i++)
            {
                items.Add(Fill(go, name + " " + i, element, null));
            }
            if (type.IsArray)
            {
                // The items are built in a List first. For an array field they are copied into an
                // array of the element type, because a List cannot be stored in an array field.
                Array array = Array.CreateInstance(element, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            return items;
        }
        // Any other type, such as an int or a custom class, gets no placeholder, and its field
        // stays as it was.
        return null;
    }
}
