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
}
