// The endless scene (GuppyOption "Endless" / "Hardcore Endless" load it): EndlessMode with its wave services,
// BossManager with its warning, RandomEncounterManager with the asteroid field, the screen fade, and the ship.
// Also the enemy slots of the wave spawners (wave services, scripted levels) as their inspectors fill them.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class EndlessScene
{
    public const string Name = "Endless";

    /// <summary>
    /// The scripted list of the endless object's inspector; "loop" hands over to the endless waves. Regular mode meets six
    /// bosses (two of each tier); hardcore, from entry 13, two medium and a hard one.
    /// </summary>
    public static readonly string[] Waves =
    {
        "easy", "easy", "boss", "double easy", "medium", "easy medium", "boss", "double medium",
        "hard", "easy hard", "boss", "medium hard", "easy easy hard", "double hard", "boss", "hard", "boss", "medium hard", "boss",
        "loop",
    };

    public static void Build()
    {
        Camera camera = Scenes.MainCamera();
        camera.gameObject.AddComponent<Kino.AnalogGlitch>().enabled = false;
        MainScene.Effects(camera);
        PauseManager pause = MainScene.Pause();
        MainScene.Hud();
        MainScene.Ship();
        global::Effects.Background();

        GameObject endlessObject = new GameObject("Endless Mode");
        FillEnemies(Prefabs.Add<WaveServiceEasy>(endlessObject)).maxLevels = 36;
        FillEnemies(Prefabs.Add<WaveServiceMedium>(endlessObject)).maxLevels = 23;
        FillEnemies(Prefabs.Add<WaveServiceHard>(endlessObject)).maxLevels = 8;
        EndlessMode endless = Prefabs.Add<EndlessMode>(endlessObject);
        endless.startingWave = "AllWaves";
        endless.waves = (string[])Waves.Clone();
        endless.music = endlessObject.AddComponent<AudioSource>();

        BossManager bosses = Bosses(Prefabs.Child(endlessObject, "Boss Manager", Vector3.zero));
        global::Bosses.Fill(bosses);
        endless.bossWarning = bosses.GetComponentInChildren<BossWarning>();

        GameObject encounters = Prefabs.Child(endlessObject, "Random Encounters", Vector3.zero);
        RandomEncounterManager encounterManager = Prefabs.Add<RandomEncounterManager>(encounters);
        encounterManager.warning = encounters.AddComponent<AudioSource>();
        encounterManager.asteroidHandler = AsteroidField();

        GameObject canvas = Prefabs.Ui(null, "Endless Canvas", Vector3.zero);
        global::Bosses.HealthBar(canvas);
        GameObject fadeObject = Prefabs.Image(canvas, "Screen Fade", Vector3.zero, Color.black).gameObject;
        ScreenFade fade = Prefabs.Add<ScreenFade>(fadeObject);
        fade.endlessMode = endless;
        // Leaving the run from the pause menu fades the screen and the music out.
        foreach (GuppyOption option in pause.pauseMenu.options)
        {
            if (option.name != "Resume")
            {
                option.eventsOnSelect.AddListener(fade.ScreenFadeOut);
            }
        }
    }

    /// <summary>BossManager with its music and the BossWarning child (name, encounter and wave texts).</summary>
    public static BossManager Bosses(GameObject go)
    {
        BossManager bosses = Prefabs.Add<BossManager>(go);
        bosses.bossMusic = Prefabs.Child(go, "Boss Music", Vector3.zero).AddComponent<AudioSource>();
        bosses.shortShaftTransition = Prefabs.Child(go, "Boss Transition", Vector3.zero).AddComponent<AudioSource>();
        bosses.customTrack = Prefabs.Child(go, "Custom Track", Vector3.zero).AddComponent<AudioSource>();

        GameObject warningObject = Prefabs.Child(go, "Boss Warning", Vector3.zero);
        warningObject.AddComponent<AudioSource>();
        BossWarning warning = Prefabs.Add<BossWarning>(warningObject);
        warning.bossName = Prefabs.Child(warningObject, "Boss Name", new Vector3(0, 0.5f)).AddComponent<TextMesh>();
        // Drawn above the fight: the order its renderer takes as it wakes.
        warning.bossName.gameObject.AddComponent<MeshRenderer>();
        warning.bossName.gameObject.SetActive(false);
        warning.bossName.gameObject.AddComponent<TextMeshSortOrder>().sortOrder = 100;
        warning.bossName.gameObject.SetActive(true);
        warning.waveWarning = Prefabs.Child(warningObject, "Wave Warning", new Vector3(0, 0.3f)).AddComponent<TextMesh>();
        GameObject typed = Prefabs.Child(warningObject, "Warning Text", Vector3.zero);
        typed.AddComponent<TextMesh>();
        warning.typeToTextMesh = Prefabs.Add<TypeToTextMesh>(typed);
        warning.typeToTextMesh.textToType.Add("WARNING");
        warning.textMeshColorChange = Prefabs.Add<TextMeshColorChange>(typed);
        GameObject encounter = Prefabs.Child(warningObject, "Encounter Warning", new Vector3(0, -0.3f));
        encounter.AddComponent<TextMesh>();
        warning.encounterWarning = Prefabs.Add<TypeToTextMesh>(encounter);
        return bosses;
    }

    /// <summary>The enemy class each spawner slot holds, by field name.</summary>
    static readonly Dictionary<string, string> EnemySlots = new Dictionary<string, string>
    {
        { "cyclopsLeft", "Cyclops1" }, { "cyclopsRight", "Cyclops1" }, { "cyclops1", "Cyclops1" }, { "cyclops2", "Cyclops3" },
        { "squidSmall", "Squid" }, { "squid", "Squid" }, { "squidMed", "SquidMed" },
        { "umbrellaFish", "UmbrellaFish" }, { "flounder", "Flounder" }, { "spaceFish", "SpaceFish" },
        { "caterpillarLeftSmall", "Caterpillar" }, { "caterpillarRightSmall", "Caterpillar" },
        { "caterpillarLeftMed", "Caterpillar" }, { "caterpillarRightMed", "Caterpillar" },
        { "caterpillarLeft", "Caterpillar" }, { "caterpillarRight", "Caterpillar" },
        { "caterpillerLeft", "Caterpillar" }, { "caterpillerRight", "Caterpillar" },
        { "spider", "Spider" }, { "flayer", "Flayer" }, { "viper", "Viper" },
        { "cydrill", "Cydrill" }, { "cydrills", "CydrillsParent" }, { "ghost", "Ghost" }, { "ghostWithEyes", "Ghost" },
        { "starburst", "StarBurst" }, { "bat", "Bat" }, { "wasp", "Wasp" }, { "yellowEye", "Eye" },
        { "spaceBug1", "WorkerBee" }, { "spaceBug2", "WorkerBee" }, { "donut", "Donut" },
    };

    /// <summary>Fills a spawner's enemy slots (public GameObject fields named in EnemySlots) with the enemy prefabs.</summary>
    public static T FillEnemies<T>(T spawner) where T : Component
    {
        foreach (FieldInfo f in spawner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.FieldType == typeof(GameObject) && EnemySlots.TryGetValue(f.Name, out string className))
            {
                f.SetValue(spawner, f.Name == "ghostWithEyes" ? Enemies.GhostWithEyes() : f.Name == "cyclops2" ? Enemies.Cyclops2() : Enemies.Get(className));
            }
        }
        return spawner;
    }

    /// <summary>
    /// The asteroid field encounter: the handler with its two tracks (faded in from silence) and
    /// its asteroids: regular (splitting into harmless ones), big (splitting into regular ones),
    /// harmless and the special one.
    /// </summary>
    public static GameObject AsteroidField()
    {
        AsteroidHandler handler = Prefabs.Make<AsteroidHandler>("Asteroid Field", null, null, typeof(AudioSource));
        handler.gameObject.AddComponent<AudioSource>();
        foreach (AudioSource track in handler.GetComponents<AudioSource>())
        {
            track.volume = 0;
        }
        GameObject explosion = Prefabs.Make<OneOffSprite>("Asteroid Explosion").gameObject;
        Asteroid harmless = Asteroid("Harmless Asteroid", explosion, a => { a.isHarmless = true; a.force = 50; });
        Asteroid regular = Asteroid("Asteroid", explosion, a => a.harmlessAsteroids = harmless.gameObject);
        Asteroid big = Asteroid("Big Asteroid", explosion, a => { a.isBigAsteroid = true; a.asteroids = regular.gameObject; a.health = 12; });
        Asteroid special = Asteroid("Special Asteroid", explosion, a => { a.dropRate = 100; a.health = 6; });
        handler.asteroid = regular.gameObject;
        handler.harmlessAsteroid = harmless.gameObject;
        handler.bigAsteroid = big.gameObject;
        handler.specialAsteroid = special.gameObject;
        return handler.gameObject;
    }

    static Asteroid Asteroid(string name, GameObject explosion, System.Action<Asteroid> configure)
    {
        Asteroid asteroid = Prefabs.Make<Asteroid>(name, Enemy.ENEMY_TAG, null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource));
        asteroid.GetComponent<Rigidbody2D>().gravityScale = 0;
        asteroid.GetComponent<CircleCollider2D>().radius = 0.1f;
        asteroid.sprites = new List<Sprite> { new Sprite() };
        asteroid.smallExplosion = explosion;
        asteroid.smallEnergyPickup = LevelScenes.Pickup();
        asteroid.score = 100;
        asteroid.dropRate = 30;
        configure(asteroid);
        return asteroid;
    }

    /// <summary>
    /// What a scripted level's scene holds besides its controlling object: camera, explosions,
    /// HUD, the ship, the level title; and the object itself with its spawn slots filled
    /// (enemies, blank tutorial prompts, the energy pickup, the squid boss).
    /// </summary>
    public static T ScriptedLevel<T>() where T : MonoBehaviour
    {
        T level = null;
        Engine.Build(() =>
        {
            MainScene.Effects(Scenes.MainCamera());
            MainScene.Pause();
            MainScene.Hud();
            MainScene.Ship();
            GameObject canvas = Prefabs.Ui(null, "Level Canvas", Vector3.zero);
            LevelTitleText title = Prefabs.Add<LevelTitleText>(Prefabs.Text(canvas, "Level Title", new Vector3(0, 0.3f), "LEVEL", 0f).gameObject);
            title.startOnLevelLoad = false;
            Bosses(new GameObject("Boss Manager"));
            global::Bosses.HealthBar(canvas);

            GameObject go = new GameObject(typeof(T).Name);
            go.AddComponent<AudioSource>();
            if (typeof(T) == typeof(LowOrbit))
            {
                Prefabs.Add<DebrisSpawner>(go).isSpawning = false;
            }
            level = FillEnemies(Prefabs.Add<T>(go));
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.FieldType != typeof(GameObject) || f.GetValue(level) as GameObject != null)
                {
                    continue;
                }
                switch (f.Name)
                {
                    case "levelTitle": f.SetValue(level, title.gameObject); break;
                    case "energyPickup": f.SetValue(level, EnergyPickup()); break;
                    case "squidBoss": f.SetValue(level, global::Bosses.Get("SquidBoss")); break;
                    default: f.SetValue(level, Engine.CreatePrefab(f.Name)); break;
                }
            }
        });
        return level;
    }

    static GameObject EnergyPickup()
    {
        EnergyPickup pickup = Prefabs.Make<EnergyPickup>("Energy Pickup", null, null, typeof(CircleCollider2D), typeof(AudioSource));
        pickup.GetComponent<CircleCollider2D>().isTrigger = true;
        return pickup.gameObject;
    }
}
