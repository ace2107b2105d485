// The effect objects the fight scenes hold: the explosion pool assets, the enemies' shared sounds, and the scrolling
// background with its planets and debris.
using System;
using System.Collections.Generic;
using CandyCoded;
using UnityEngine;

public static class Effects
{
    static readonly Dictionary<string, GameObjectPoolReference> pools = new Dictionary<string, GameObjectPoolReference>();

    /// <summary>
    /// A pool asset: one per name, shared by every scene that names it (as a ScriptableObject asset is),
    /// made again only once Engine.Reset has destroyed its prefab.
    /// </summary>
    public static GameObjectPoolReference Pool(string name, Func<GameObject> prefab)
    {
        if (!pools.TryGetValue(name, out GameObjectPoolReference pool) || pool.prefab == null)
        {
            pool = Prefabs.Pool(name, prefab());
            pools[name] = pool;
        }
        return pool;
    }

    /// <summary>The EnemySoundManager every enemy looks up: one AudioSource child per sound name.</summary>
    public static EnemySoundManager EnemySounds(GameObject parent)
    {
        GameObject go = Prefabs.Child(parent, "Enemy Sounds", Vector3.zero);
        foreach (string sound in new[] { Enemy.ENEMY_HIT_SFX, "Short Explosion", "Short Explosion Cluster" })
        {
            Prefabs.Child(go, sound, Vector3.zero).AddComponent<AudioSource>();
        }
        return Prefabs.Add<EnemySoundManager>(go);
    }

    /// <summary>
    /// "Background": BackgroundManager with its PlanetSpawner and DebrisSpawner; it picks one of two scrolling
    /// backgrounds, which sets the planets falling.
    /// </summary>
    public static BackgroundManager Background()
    {
        GameObject go = new GameObject("Background");
        PlanetSpawner planets = Prefabs.Add<PlanetSpawner>(go);
        planets.planetsToSpawn = new List<GameObject> { Planet("Planet Red"), Planet("Planet Ringed") };
        DebrisSpawner debris = Prefabs.Add<DebrisSpawner>(go);
        debris.debrisToSpawn = new List<GameObject> { Debris("Debris Rock"), Debris("Debris Hull") };
        // Star dust over the backgrounds, its texture scrolling down.
        Prefabs.Child<UbhBackground>(go, "Star Dust", Vector3.zero);
        BackgroundManager manager = Prefabs.Add<BackgroundManager>(go);
        manager.scrollingBackgrounds = new List<GameObject>
        {
            Scrolling("Scrolling Background Nebula", 0.01f),
            Scrolling("Scrolling Background Deep Space", 0.02f),
        };
        return manager;
    }

    static GameObject Scrolling(string name, float speed)
    {
        ScrollingBackground background = Prefabs.Make<ScrollingBackground>(name);
        background.scrollSpeed = speed;
        background.transform.localScale = new Vector3(3.6f, 3.6f, 1f);
        return background.gameObject;
    }

    /// <summary>A planet: a random-texture sprite (Init sets its shader value) that falls off the screen.</summary>
    static GameObject Planet(string name)
    {
        RandomSprite planet = Prefabs.Make<RandomSprite>(name);
        planet.planetTexture = Prefabs.Child(planet.gameObject, "Planet Texture", Vector3.zero);
        planet.planetTexture.AddComponent<SpriteRenderer>();
        planet.useTexture = true;
        planet.randomTextureX = 0.1f;
        planet.randomTextureY = 0.1f;
        Prefabs.Add<FallingObject>(planet.gameObject);
        Prefabs.Set(Prefabs.Add<RandomRotationOnStart>(planet.gameObject), "_rotations",
            new List<Vector3> { Vector3.zero, new Vector3(0, 0, 90), new Vector3(0, 0, 180), new Vector3(0, 0, 270) });
        return planet.gameObject;
    }

    static GameObject Debris(string name)
    {
        FallingObject debris = Prefabs.Make<FallingObject>(name);
        debris.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
        Prefabs.Add<RotateConstantly>(debris.gameObject).rotateSpeed = 30f;
        return debris.gameObject;
    }

    /// <summary>The puff a burst slime capsule leaves: it throws a few slime gibs and is gone after a second.</summary>
    public static GameObject SlimeSteam()
    {
        OneOffSprite steam = Prefabs.Make<OneOffSprite>("Slime Steam", null, o => o.lifetime = 1f);
        PrefabSpawner gibs = Prefabs.Add<PrefabSpawner>(steam.gameObject);
        gibs.numberOfObjectsToSpawn = 4;
        gibs.objectToSpawn = Prefabs.Make<Gib>("Slime Gib", null, g =>
        {
            g.sprites = new[] { new Sprite() };
            g.randomForce = g.randomRotation = true;
            g.minForce = 40f;
            g.maxForce = 80f;
            g.color = new Color(0.5f, 1f, 0.4f, 1f);
        }).gameObject;
        return steam.gameObject;
    }

    /// <summary>
    /// StarField's smallSun / bigSun: a SunParent sinking down the screen, two tiny suns pushed off it, spinning,
    /// and a spawner throwing flares down at the ship.
    /// </summary>
    public static GameObject Sun(string name, int flares)
    {
        SunParent sun = Prefabs.Make<SunParent>(name, null, s => s.force = -0.004f);
        for (int i = 0; i < 2; i++)
        {
            TinySun tiny = Prefabs.Child<TinySun>(sun.gameObject, "Tiny Sun " + i, new Vector3(0.15f * (2 * i - 1), 0), t => t.force = 20f, typeof(Rigidbody2D));
            tiny.GetComponent<Rigidbody2D>().gravityScale = 0;
        }
        SolarFlare flare = Prefabs.Make<SolarFlare>("Solar Flare", null, f => f.force = 1f, typeof(Rigidbody2D), typeof(CircleCollider2D));
        flare.GetComponent<Rigidbody2D>().gravityScale = 0;
        flare.GetComponent<CircleCollider2D>().radius = 0.05f;
        flare.gameObject.layer = Enemies.EnemyBulletLayer;
        Prefabs.Child<PrefabSpawner>(sun.gameObject, "Flares", Vector3.zero, p =>
        {
            p.objectToSpawn = flare.gameObject;
            p.numberOfObjectsToSpawn = flares;
            p.timeToWaitBeforeSpawning = 1f;
            p.timeBetweenSpawns = 1.5f;
        });
        return sun.gameObject;
    }
}
