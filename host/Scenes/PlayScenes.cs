// The scenes no menu reaches, each started in the editor by pressing Play on it: the scripted levels, an arena for each
// boss ("Boss NAME"), the yellow waves, the old start menu, the debug tools, the wave test and the trailer.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class PlayScenes
{
    /// <summary>The bosses nothing in the game spawns, fought in their own arena too (not Buggo: it fights as the hive's
    /// second phase, which the hive no longer starts).</summary>
    static readonly string[] UnspawnedBosses = { "VakternEye", "SquidHeart" };

    public static void Register(System.Action<string, System.Action> register)
    {
        register("DemoLevel", () => EndlessScene.ScriptedLevel<DemoLevel>());
        register("SpaceBugBattles1", () => EndlessScene.ScriptedLevel<SpaceBugBattles1>().spawnPoints = new[] { new Vector3(-1, 0.5f), new Vector3(1, 0.5f) });
        register("StarField", StarField);
        register("LowOrbit", () => EndlessScene.ScriptedLevel<LowOrbit>());
        register("Template", () => EndlessScene.ScriptedLevel<Template>());
        register("TestZone", TestZone);
        foreach (string boss in Bosses.Names.Concat(UnspawnedBosses))
        {
            string name = boss;
            register("Boss " + name, () => BossArena(name));
        }
        register("YellowWaves", YellowWaves);
        register("Menu", () => { Scenes.MainCamera(); new GameObject("Menu").AddComponent<Menu>(); });
        register("Debug", DebugTools);
        register("Wave Test", WaveTest);
        register("Trailer", Trailer);
    }

    static void StarField()
    {
        StarField level = EndlessScene.ScriptedLevel<StarField>();
        level.smallSun = Effects.Sun("Small Sun", 2);
        level.bigSun = Effects.Sun("Big Sun", 4);
        level.starSpawnTimes = new List<float> { 1f, 2f };
        level.startsToSpawn = new List<string> { "small", "big" };
        level.enemySpawnTimes = new List<float> { 1.5f, 2.5f, 3f };
        level.enemiesToSpawn = new List<string> { "cyclops1", "caterpillerLeft", "cydrills" };
        level.enemySpawnLocations = new List<Vector2> { new Vector2(0, 0.5f), new Vector2(-2.8f, 0.3f), new Vector2(0, 2f) };
    }

    /// <summary>The test zone: the ship and the pickups nothing else spawns, floating ahead of it.</summary>
    static void TestZone()
    {
        EndlessScene.ScriptedLevel<TestZone>();
        Pickup<FireRate>("Fire Rate", -0.6f).isObject = true;
        Pickup<DoubleShot>("Double Shot", 0.6f).isObject = true;
    }

    static T Pickup<T>(string name, float x) where T : Component
    {
        T pickup = Prefabs.Scene<T>(name, new Vector3(x, 0), null, null, typeof(CircleCollider2D));
        pickup.GetComponent<CircleCollider2D>().isTrigger = true;
        pickup.GetComponent<CircleCollider2D>().radius = 0.1f;
        return pickup;
    }

    /// <summary>The endless scene whose scripted list is one boss wave, every BossManager slot holding that boss.</summary>
    static void BossArena(string name)
    {
        EndlessScene.Build();
        Object.FindObjectOfType<EndlessMode>().waves = new[] { "boss", "loop" };
        BossManager manager = Object.FindObjectOfType<BossManager>();
        manager.bossMusic.clip = AudioClip.Create("Boss Theme", 120f);
        manager.buddy = manager.ogre = manager.vaktern = manager.calamaro = Bosses.Get(name);
        manager.gojin = manager.fel = manager.deathComet = manager.theHive = Bosses.Get(name);
        manager.StartCoroutine(OwnPoint(manager, name));
    }

    /// <summary>
    /// BossManager lists its slots with their points in Start and picks a tier's slot at random: once it has, every tier
    /// holds only the boss's own entry (a boss not on the list keeps the first slot, at the origin).
    /// </summary>
    static IEnumerator OwnPoint(BossManager manager, string name)
    {
        yield return null;
        var tiers = (Dictionary<int, List<BossInfo>>)typeof(BossManager).GetField("bossList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
        BossInfo own = tiers.Values.SelectMany(t => t).FirstOrDefault(b => string.Equals(b.GetName(), name, System.StringComparison.OrdinalIgnoreCase)) ?? tiers[0][0];
        foreach (List<BossInfo> tier in tiers.Values)
        {
            tier.Clear();
            tier.Add(own);
        }
    }

    /// <summary>YellowWavesManager with both services, each replaying its test wave.</summary>
    static void YellowWaves()
    {
        YellowWavesManager manager = EndlessScene.ScriptedLevel<YellowWavesManager>();
        EasyYellowWavesService easy = EndlessScene.FillEnemies(Prefabs.Add<EasyYellowWavesService>(manager.gameObject));
        easy.maxLevels = 24;
        easy.isTesting = true;
        easy.testWave = "1";
        MediumYellowWavesService medium = EndlessScene.FillEnemies(Prefabs.Add<MediumYellowWavesService>(manager.gameObject));
        medium.maxLevels = 16;
        medium.isTesting = true;
        medium.testWave = "1";
        manager.easyYellowWavesService = easy;
        manager.mediumYellowWavesService = medium;
    }

    /// <summary>"Main" with the debug canvas, the in-game timer, the slow-down on and a DPS dummy pair above the ship.</summary>
    static void DebugTools()
    {
        MainScene.Build();
        GameObject canvas = Prefabs.Ui(null, "Debug Canvas", Vector3.zero);
        DebugCanvas debug = Prefabs.Add<DebugCanvas>(canvas);
        debug.debugCurrentEnemyGroups = Prefabs.Text(canvas, "Debug Enemy Groups", new Vector3(-2, 0.6f), "");
        debug.debugCurrentResolution = Prefabs.Text(canvas, "Debug Resolution", new Vector3(-2, 0.3f), "");
        Prefabs.Add<DebugInGameTimer>(Prefabs.Text(canvas, "Debug Timer", new Vector3(2, 0.6f), "").gameObject);
        DebugSlowDown slowDown = Prefabs.Add<DebugSlowDown>(canvas);
        slowDown.speed = 0.5f;
        slowDown.enableSlowDown = true;
        Dummy("DPS Dummy", DamageCalculator.CalculationType.DPS, 0f);
        Dummy("Total Damage Dummy", DamageCalculator.CalculationType.TotalDamage, 0.5f);
    }

    static void Dummy(string name, DamageCalculator.CalculationType type, float x)
    {
        DamageCalculator dummy = Prefabs.Scene<DamageCalculator>(name, new Vector3(x, 0.5f), Enemy.ENEMY_TAG,
            d => d.calculationType = type, typeof(BoxCollider2D));
        dummy.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        dummy.hitsMesh = Prefabs.Child(dummy.gameObject, name + " Hits", new Vector3(0, 0.2f)).AddComponent<TextMesh>();
        dummy.damageMesh = Prefabs.Child(dummy.gameObject, name + " Damage", new Vector3(0, 0.3f)).AddComponent<TextMesh>();
        dummy.dpsHighMesh = Prefabs.Child(dummy.gameObject, name + " Peak", new Vector3(0, 0.4f)).AddComponent<TextMesh>();
    }

    /// <summary>The ship with the three wave services: easy stepped by its "Next Wave" button, medium and hard replaying a test wave.</summary>
    static void WaveTest()
    {
        MainScene.Effects(Scenes.MainCamera());
        MainScene.Pause();
        MainScene.Hud();
        MainScene.Ship();
        GameObject services = new GameObject("Wave Services");
        WaveServiceEasy easy = EndlessScene.FillEnemies(Prefabs.Add<WaveServiceEasy>(services));
        easy.runThrough = true;
        easy.maxLevels = 36;
        WaveServiceMedium medium = EndlessScene.FillEnemies(Prefabs.Add<WaveServiceMedium>(services));
        medium.isTesting = true;
        medium.testLevel = 4;
        WaveServiceHard hard = EndlessScene.FillEnemies(Prefabs.Add<WaveServiceHard>(services));
        hard.isTesting = true;
        hard.testLevel = 1;
    }

    /// <summary>The camera dollying toward the purgatory eye on its base, and the auto-flying ship growing in.</summary>
    static void Trailer()
    {
        GameObject purgatory = Prefabs.Scene<TrailerPurgatoryBase>("Purgatory Base", new Vector3(0, -1f, 20f)).gameObject;
        TrailerPurgatoryEye eye = Prefabs.Child<TrailerPurgatoryEye>(purgatory, "Purgatory Eye", new Vector3(0, 1f));
        Prefabs.Add<TrailerCameraZoom>(Scenes.MainCamera().gameObject).eye = eye;
        PlayerAuto ship = Prefabs.Scene<PlayerAuto>("Alvevia Auto", new Vector3(0, -1.5f), null, null, typeof(Rigidbody2D));
        ship.GetComponent<Rigidbody2D>().gravityScale = 0;
        ship.transform.localScale = Vector3.zero;
    }
}
