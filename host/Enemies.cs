// The enemy prefabs (what Unity's enemy prefab assets hold): each Enemy subclass by class name, with its
// colliders, body, animator, sounds, shot controllers with their shots and bullet prefabs, child prefabs and the
// energy drop, plus the enemy bullets they fire. Built on first use and kept until Engine.Reset destroys them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Enemies
{
    // The project's layers for enemies and their shots: they pass through each other (Physics 2D matrix).
    public const int EnemyLayer = 9;
    public const int EnemyBulletLayer = 10;
    // Cydrills' feelers (CydrillChild) meet only each other.
    public const int FeelerLayer = 13;

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Layers()
    {
        Physics2D.IgnoreLayerCollision(EnemyLayer, EnemyLayer);
        Physics2D.IgnoreLayerCollision(EnemyLayer, EnemyBulletLayer);
        Physics2D.IgnoreLayerCollision(EnemyBulletLayer, EnemyBulletLayer);
        for (int layer = 0; layer < 32; layer++)
        {
            Physics2D.IgnoreLayerCollision(FeelerLayer, layer, layer != FeelerLayer);
        }
    }

    static readonly Dictionary<string, GameObject> Cache = new Dictionary<string, GameObject>();
    static readonly Dictionary<string, GameObject> Bullets = new Dictionary<string, GameObject>();

    /// <summary>The prefab of the enemy class named className (e.g. "Cyclops1", "Spider").</summary>
    public static GameObject Get(string className)
    {
        if (!Cache.TryGetValue(className, out GameObject prefab) || prefab == null)
        {
            prefab = Build(className);
            Cache[className] = prefab;
        }
        return prefab;
    }

    /// <summary>Every enemy class that is not a boss, by name (the ones Get builds).</summary>
    public static IEnumerable<string> Names => typeof(Enemy).Assembly.GetTypes()
        .Where(t => typeof(Enemy).IsAssignableFrom(t) && !t.IsAbstract && !typeof(Boss).IsAssignableFrom(t))
        .Select(t => t.Name);

    static Type TypeOf(string className)
    {
        Type type = typeof(Enemy).Assembly.GetTypes().FirstOrDefault(t => t.Name == className)
            ?? typeof(Enemy).Assembly.GetTypes().FirstOrDefault(t => string.Equals(t.Name, className, StringComparison.OrdinalIgnoreCase));
        if (type == null || !typeof(Enemy).IsAssignableFrom(type))
        {
            throw new ArgumentException($"{className} is not an Enemy class");
        }
        return type;
    }

    static GameObject Build(string className)
    {
        if (className == "CaterpillarParent")
        {
            return Caterpillars();
        }
        if (className == "CydrillsParent")
        {
            return Cydrills();
        }
        Type type = TypeOf(className);
        Enemy enemy = (Enemy)MakeOf(type, null, type.Name, Enemy.ENEMY_TAG, Extras(type));
        // Sound effects: spawn, shot/move, hit (scripts index GetComponents<AudioSource>()).
        enemy.gameObject.AddComponent<AudioSource>();
        enemy.gameObject.AddComponent<AudioSource>();
        Configure(enemy);
        Fill(enemy);
        Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();
        if (body != null)
        {
            body.gravityScale = 0;
        }
        Layer(enemy.gameObject, EnemyLayer);
        return enemy.gameObject;
    }

    /// <summary>A caterpillar: a leader and the segments that each follow the one ahead, under the parent that waits for them all.</summary>
    static GameObject Caterpillars()
    {
        GameObject root = Prefabs.Make<CaterpillarParent>("CaterpillarParent").gameObject;
        Caterpillar ahead = null;
        for (int i = 0; i < 4; i++)
        {
            Caterpillar segment = LevelScenes.Nest(Get("Caterpillar"), root, new Vector3(0.1f * i, 0)).GetComponent<Caterpillar>();
            segment.isLeader = ahead == null;
            segment.leader = ahead;
            ahead = segment;
        }
        return root;
    }

    /// <summary>Three cydrills diving side by side; their feelers kill two that touch.</summary>
    static GameObject Cydrills()
    {
        GameObject root = Prefabs.Make<CydrillsParent>("CydrillsParent").gameObject;
        for (int i = 0; i < 3; i++)
        {
            GameObject cydrill = LevelScenes.Nest(Get("Cydrill"), root, new Vector3(0.3f * (i - 1), 0.15f * Math.Abs(i - 1)));
            CydrillChild feeler = Prefabs.Child<CydrillChild>(cydrill, "Feeler", Vector3.zero, null, typeof(CircleCollider2D));
            feeler.GetComponent<CircleCollider2D>().isTrigger = true;
            feeler.GetComponent<CircleCollider2D>().radius = 0.06f;
            feeler.gameObject.layer = FeelerLayer;
        }
        return root;
    }

    /// <summary>
    /// DeathComet's tentacle: a chain of TentacleNodes under the parent the leader places (start: -1 random side or top,
    /// 2 from the top), each following the one ahead; hits on the body go to the head, and its death ripples down the chain.
    /// A line trails the body from a direction that turns towards the second node.
    /// </summary>
    public static GameObject Tentacle(string name, int start)
    {
        GameObject root = Engine.CreatePrefab(name);
        var nodes = new List<TentacleNode>();
        for (int i = 0; i < 6; i++)
        {
            TentacleNode node = Prefabs.Child<TentacleNode>(root, "Node " + i, new Vector3(0, 0.1f * i), n =>
            {
                n.parent = root.transform;
                n.isLeader = i == 0;
                n.startPositionInt = start;
                n.leader = i > 0 ? nodes[i - 1] : null;
                n.headNode = i > 0 ? nodes[0] : n;
                n.health = 20f;
                n.childSR = Prefabs.Child(n.gameObject, "Outline", Vector3.zero).AddComponent<SpriteRenderer>();
            });
            node.tag = Enemy.ENEMY_TAG;
            node.GetComponent<CircleCollider2D>().radius = 0.05f;
            nodes.Add(node);
        }
        for (int i = 0; i < nodes.Count; i++)
        {
            nodes[i].previousNode = nodes[(i + 1) % nodes.Count];
        }
        TentacleBodyRotation direction = Prefabs.Child<TentacleBodyRotation>(nodes[0].gameObject, "Direction", Vector3.zero, d => d.speed = 10f);
        direction.target = nodes[1].transform;
        Tentacle line = Prefabs.Child<Tentacle>(root, "Line", Vector3.zero, t =>
        {
            t.length = nodes.Count;
            t.targetDir = direction.transform;
            t.targetDist = 0.1f;
            t.smoothSpeed = 0.02f;
            t.trailSpeed = 100f;
        });
        line.LineRenderer = line.gameObject.AddComponent<LineRenderer>();
        Layer(root, EnemyLayer);
        return root;
    }

    /// <summary>A chain of explosion points around the enemy (Enemy.explosionPointsParent).</summary>
    static void ExplosionPoints(Enemy enemy, int count)
    {
        GameObject parent = Prefabs.Child(enemy.gameObject, "Explosion Points", Vector3.zero);
        for (int i = 0; i < count; i++)
        {
            float angle = i * (float)Math.PI * 2 / count;
            Prefabs.Child(parent, "Point " + i, new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle)) * 0.08f);
        }
        enemy.explosionPointsParent = parent;
    }

    public static void Layer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = layer;
        }
    }

    /// <summary>Per class: the children, parts and values its prefab holds.</summary>
    static void Configure(Enemy enemy)
    {
        GameObject go = enemy.gameObject;
        switch (enemy)
        {
            case Cyclops1 cyclops:
                // The body (a Cyclops1Child) shows after waitTime and starts the spawn; the root has no collider of its own.
                go.GetComponent<CircleCollider2D>().enabled = false;
                cyclops.enableColliderOnVisible = false;
                Cyclops1Child body = Prefabs.Child<Cyclops1Child>(go, "Body", Vector3.zero, c => c.waitTime = 0.5f, typeof(BoxCollider2D));
                body.tag = Enemy.ENEMY_TAG;
                body.GetComponent<BoxCollider2D>().size = new Vector2(0.24f, 0.24f);
                cyclops.animator = body.GetComponent<Animator>();
                break;
            case Cyclops3 cyclops:
                go.GetComponent<CircleCollider2D>().enabled = false;
                cyclops.enableColliderOnVisible = false;
                Cyclops1Child eye = Prefabs.Child<Cyclops1Child>(go, "Body", Vector3.zero, c => c.waitTime = 0.5f, typeof(BoxCollider2D));
                eye.tag = Enemy.ENEMY_TAG;
                eye.GetComponent<BoxCollider2D>().size = new Vector2(0.24f, 0.24f);
                break;
            case Cydrill:
            case SpiderEgg:
                // Small bodies that hurt the ship on contact: boxes their sprites' size.
                go.GetComponent<BoxCollider2D>().size = new Vector2(0.12f, 0.12f);
                break;
            case Spearhead spearhead:
                // Its side shots start by themselves (the shot controllers' start-on-awake option) and loop.
                spearhead.shotLeft = Shot(go, "Shot Left", 3, 200f);
                spearhead.shotRight = Shot(go, "Shot Right", 3, 160f);
                spearhead.shotLeft.startOnAwake = spearhead.shotRight.startOnAwake = true;
                spearhead.shotLeft.m_loop = spearhead.shotRight.m_loop = true;
                break;
            case Flounder:
                DamageRelay relay = Prefabs.Child<DamageRelay>(go, "Drone Body", Vector3.zero, null, typeof(BoxCollider2D));
                relay.tag = Enemy.ENEMY_TAG;
                break;
            case UmbrellaFish fish:
                Prefabs.Child<HealingCircle>(go, "Healing Circle", Vector3.zero);
                fish.warning = Warning();
                // Its idle clip (the default state, looping once it has faded in) opens the umbrella and fires.
                go.GetComponent<Animator>().AddEvent("", 3.5f, "Attack");
                go.GetComponent<Animator>().AddLoop("", 4f);
                break;
            case SquidMed squid:
                go.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
                for (int i = 0; i < 8; i++)
                {
                    SmallEye small = Prefabs.Child<SmallEye>(go, "Eye " + i, Vector3.zero, null, typeof(CircleCollider2D));
                    small.tag = Enemy.ENEMY_TAG;
                    small.smallEnergyPickup = LevelScenes.Pickup();
                }
                squid.eggs = Get("SpiderEgg");
                squid.warningSign = Warning();
                squid.circleSpreadParent = Cached("Circle Spread Parent", () =>
                {
                    CirclingSpreadParent parent = Prefabs.Make<CirclingSpreadParent>("Circle Spread Parent");
                    parent.GetComponent<Rigidbody2D>().gravityScale = 0;
                    return parent.gameObject;
                });
                squid.circleSpread = CirclingSpread();
                squid.circleSpreadEmpty = Cached("Circle Spread Empty", () => Engine.CreatePrefab("Circle Spread Empty"));
                break;
            case Spider spider:
                spider.spiderEgg = Get("SpiderEgg");
                spider.spiderFade = Cached("Spider Fade", () => Prefabs.Make<SpiderFade>("Spider Fade").gameObject);
                break;
            case Ghost ghost:
                ghost.yellowEye = Cached("Yellow Eye", () =>
                {
                    GameObject eye = Build("Eye");
                    eye.name = "Yellow Eye";
                    eye.GetComponent<Eye>().spins = true;
                    // Its collider is off until it has faded in, as the squid's pink eye.
                    eye.GetComponent<Eye>().enableColliderOnVisible = false;
                    return eye;
                });
                break;
            case Healer healer:
                healer.ward = Get("HealingWard");
                healer.speed = 1f;
                break;
            case HealingWard:
                // It grows in where it is dropped.
                Prefabs.Add<ScaleOnAnimationCurve>(go).scaleCurve = Prefabs.Curve((0, 0, 0, 0), (0.3f, 1, 1, 1));
                break;
            case Donut:
                // It grows in from nothing before it can be hit.
                go.transform.localScale = Vector3.zero;
                break;
            case SlimeCapsuleParent capsule:
                capsule.force = 20f;
                capsule.slimeBall = Get("SlimeBall");
                capsule.steam = Effects.SlimeSteam();
                foreach (bool up in new[] { true, false })
                {
                    SlimeCapsuleSegment half = Prefabs.Child<SlimeCapsuleSegment>(go, up ? "Top Half" : "Bottom Half", new Vector3(0, up ? 0.03f : -0.03f), s => s.up = up);
                    half.force = 40f;
                    half.GetComponent<Rigidbody2D>().isKinematic = true;
                }
                break;
            case Squid:
                Prefabs.Add<MoveToAnimationCurve>(go);
                break;
            case Wasp wasp:
                wasp.wings = Prefabs.Child(go, "Wings", Vector3.zero).AddComponent<SpriteRenderer>();
                ExplosionPoints(wasp, 4);
                break;
            case Asteroid asteroid:
                asteroid.sprites = new List<Sprite> { new Sprite() };
                break;
            case SlimeBall slime:
                // Bursting it frees a shot that flies for the player.
                slime.playerBullet = Cached("Slime Laser", () => Prefabs.Make<Laser>("Slime Laser", null, null,
                    typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource)).gameObject);
                slime.playerBullet.GetComponent<Rigidbody2D>().gravityScale = 0;
                slime.playerBullet.GetComponent<CircleCollider2D>().isTrigger = true;
                break;
            case WorkerBee bee:
                bee.wings = Prefabs.Child(go, "Wings", Vector3.zero).AddComponent<SpriteRenderer>();
                break;
        }
        foreach (string name in new[] { "score" })
        {
            FieldInfo f = enemy.GetType().GetField(name);
            if (f != null && f.FieldType == typeof(float) && (float)f.GetValue(enemy) == 0)
            {
                f.SetValue(enemy, 100f);
            }
        }
    }

    /// <summary>Prefabs.Make / Prefabs.Child for a type known at run time.</summary>
    static Component MakeOf(Type type, GameObject parent, string name, string tag, Type[] extra)
    {
        if (parent == null)
        {
            MethodInfo make = typeof(Prefabs).GetMethod(nameof(Prefabs.Make)).MakeGenericMethod(type);
            return (Component)make.Invoke(null, new object[] { name, tag, null, extra });
        }
        MethodInfo child = typeof(Prefabs).GetMethods().First(m => m.Name == nameof(Prefabs.Child) && m.IsGenericMethod).MakeGenericMethod(type);
        Component c = (Component)child.Invoke(null, new object[] { parent, name, Vector3.zero, null, extra });
        if (tag != null)
        {
            c.gameObject.tag = tag;
        }
        return c;
    }

    /// <summary>Parts the class reaches with GetComponent that its fields do not show.</summary>
    static Type[] Extras(Type type)
    {
        var extra = new List<Type> { typeof(AudioSource), typeof(ParticleSystem) };
        switch (type.Name)
        {
            case "Asteroid":
            case "Brain":
            case "Cydrill":
            case "Donut":
            case "Spore":
            case "WorkerBee":
            case "Squid":
            case "SquidMed":
            case "SpiderEgg":
            case "SlimeCapsuleParent":
                extra.Add(typeof(Rigidbody2D));
                break;
        }
        return extra.ToArray();
    }

    /// <summary>Serialized fields the prefab file fills: the drop, shot controllers, bullet and child prefabs.</summary>
    static void Fill(Enemy enemy)
    {
        enemy.smallEnergyPickup = LevelScenes.Pickup();
        for (Type t = enemy.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                bool serialized = (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && !f.IsInitOnly && !f.IsNotSerialized;
                object value = f.GetValue(enemy);
                if (!serialized || !(value is null || (value is UnityEngine.Object o && o == null) || (value is GameObject[] a && a.Length == 0)))
                {
                    continue;
                }
                if (f.FieldType == typeof(UbhShotCtrl))
                {
                    f.SetValue(enemy, Shot(enemy.gameObject, f.Name));
                }
                else if (f.FieldType == typeof(GameObject) && f.Name != "explosionPointsParent" && f.Name != "smallEnergyPickup")
                {
                    f.SetValue(enemy, f.Name.ToLowerInvariant().Contains("afterspread") ? AfterSpread()
                        : f.Name.ToLowerInvariant().Contains("spread") ? Spread()
                        : f.Name.ToLowerInvariant().Contains("tracer") ? Tracer()
                        : EnemyBullet());
                }
                else if (f.FieldType == typeof(GameObject[]) && ((GameObject[])f.GetValue(enemy) ?? new GameObject[0]).Length == 0)
                {
                    f.SetValue(enemy, new[] { AfterSpread() });
                }
            }
        }
    }

    /// <summary>A shot controller on a child: one straight shot down of pooled enemy bullets.</summary>
    public static UbhShotCtrl Shot(GameObject parent, string name, int bullets = 3, float angle = 180f)
    {
        GameObject go = Prefabs.Child(parent, name, Vector3.zero);
        UbhShotCtrl ctrl = Prefabs.Add<UbhShotCtrl>(go);
        UbhLinearShot shot = go.AddComponent<UbhLinearShot>();
        shot.m_bulletPrefab = UbhBulletPrefab();
        shot.m_bulletNum = bullets;
        shot.m_bulletSpeed = 2f;
        shot.m_angle = angle;
        ctrl.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_shotObj = shot, m_afterDelay = 0.5f });
        return ctrl;
    }

    static GameObject Cached(string name, Func<GameObject> build)
    {
        if (!Bullets.TryGetValue(name, out GameObject prefab) || prefab == null)
        {
            prefab = build();
            Bullets[name] = prefab;
        }
        return prefab;
    }

    /// <summary>The bullet a UbhShotCtrl fires: moved by the pool, it hurts the Player or an Ally it touches.</summary>
    public static GameObject UbhBulletPrefab()
    {
        return Cached("Enemy Ubh Bullet", () =>
        {
            UBHSpread spread = Prefabs.Make<UBHSpread>("Enemy Ubh Bullet", null, null, typeof(CircleCollider2D), typeof(Rigidbody2D));
            Body(spread.gameObject, 0.05f);
            return spread.gameObject;
        });
    }

    /// <summary>EnemyBullet: pushed along its right axis, hurts the Player or an Ally it touches.</summary>
    public static GameObject EnemyBullet()
    {
        return Cached("Enemy Bullet", () =>
        {
            EnemyBullet bullet = Prefabs.Make<EnemyBullet>("Enemy Bullet", null, b => b.speed = 100f, typeof(CircleCollider2D), typeof(Rigidbody2D));
            Body(bullet.gameObject, 0.05f);
            return bullet.gameObject;
        });
    }

    /// <summary>Spread: a glowing shot pushed down its own axis, leaving a trail; hurts what it touches.</summary>
    public static GameObject Spread()
    {
        return Cached("Spread", () =>
        {
            Spread spread = Prefabs.Make<Spread>("Spread", null, b =>
            {
                b.speed = 100f;
                b.afterSpread = AfterSpread();
                b.afterSpreadColor = Color.red;
            }, typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(ParticleSystem));
            Body(spread.gameObject, 0.04f);
            return spread.gameObject;
        });
    }

    /// <summary>Tracer: waits, then flies at the ship.</summary>
    public static GameObject Tracer()
    {
        return Cached("Tracer", () =>
        {
            Tracer tracer = Prefabs.Make<Tracer>("Tracer", null, b =>
            {
                b.speed = 100f;
                b.afterSpread = AfterSpread();
                b.afterSpreadColor = Color.yellow;
            }, typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(ParticleSystem));
            Body(tracer.gameObject, 0.04f);
            return tracer.gameObject;
        });
    }

    public static GameObject CirclingSpread()
    {
        return Cached("Circling Spread", () =>
        {
            CirclingSpread spread = Prefabs.Make<CirclingSpread>("Circling Spread", null, b => b.afterSpread = AfterSpread(),
                typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(ParticleSystem));
            Body(spread.gameObject, 0.04f);
            return spread.gameObject;
        });
    }

    /// <summary>The dot a spread leaves behind (no collider): it shrinks away.</summary>
    public static GameObject AfterSpread()
    {
        return Cached("After Spread", () => Prefabs.Make<AfterSpread>("After Spread", null, a => a.isShrinking = true).gameObject);
    }

    /// <summary>The spawners' ghostWithEyes: a Ghost that brings its ring of eyes.</summary>
    public static GameObject GhostWithEyes()
    {
        return Cached("Ghost With Eyes", () =>
        {
            GameObject ghost = Build("Ghost");
            ghost.name = "Ghost With Eyes";
            ghost.GetComponent<Ghost>().hasEyes = true;
            return ghost;
        });
    }

    /// <summary>The spawners' cyclops2: a Cyclops3 named as SpaceBugBattles1 looks for it.</summary>
    public static GameObject Cyclops2()
    {
        return Cached("Cyclops2", () =>
        {
            GameObject cyclops = Build("Cyclops3");
            cyclops.name = "Cyclops2";
            return cyclops;
        });
    }

    /// <summary>The warning shown where a big enemy will come in.</summary>
    public static GameObject Warning()
    {
        return Cached("Warning Sign", () => Prefabs.Make<WarningSign>("Warning Sign", null, w => w.warningTime = 1f, typeof(AudioSource)).gameObject);
    }

    static void Body(GameObject go, float radius)
    {
        go.GetComponent<Rigidbody2D>().gravityScale = 0;
        go.GetComponent<CircleCollider2D>().radius = radius;
        Layer(go, EnemyBulletLayer);
    }
}
