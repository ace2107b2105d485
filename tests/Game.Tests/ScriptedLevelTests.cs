// Job 8: the scripted levels, each from its own start (the object its scene holds), run to their end.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScriptedLevelTests
{
    static void WarpDash()
    {
        Input.SetKey(KeyCode.LeftArrow, true);
        Input.SetKey(KeyCode.C, true);
        Engine.Run(0.5f);
        Input.SetKey(KeyCode.C, false);
        Input.SetKey(KeyCode.LeftArrow, false);
    }

    static bool KillUntil(System.Func<bool> done, float seconds)
    {
        return Engine.RunUntil(() => { Gunner.Fire(); return done(); }, seconds);
    }

    static T Private<T>(object o, string field) =>
        (T)o.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);

    [Fact]
    public void DemoLevelRunsItsTutorialAndWavesToTheSquidBoss()
    {
        TestWorld.Start();
        DemoLevel demo = EndlessScene.ScriptedLevel<DemoLevel>();
        Text title = demo.levelTitle.GetComponent<Text>();
        Engine.Run(4.5f);
        Assert.NotNull(GameObject.Find("warpDashTutorial(Clone)"));
        WarpDash();
        Assert.True(Engine.RunUntil(() => GameObject.Find("warpDashTutorial(Clone)") == null, 1f));

        // The eyes, then the five waves (the title shows with the first), then the energy pickup.
        Assert.True(KillUntil(() => title.color.a > 0.5f, 30f));
        Assert.True(KillUntil(() => Object.FindObjectOfType<EnergyPickup>() != null, 400f));
        Player player = Object.FindObjectOfType<Player>();
        player.transform.position = Object.FindObjectOfType<EnergyPickup>().transform.position;
        Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<SquidBoss>() != null, 5f));
        Assert.Equal(100f, player.energy);
    }

    [Fact]
    public void SpaceBugBattlesRunsItsPhasesToTheEnd()
    {
        TestWorld.Start();
        SpaceBugBattles1 level = EndlessScene.ScriptedLevel<SpaceBugBattles1>();
        level.spawnPoints = new[] { new Vector3(-1, 0.5f), new Vector3(1, 0.5f) };
        var seen = new HashSet<string>();
        Assert.True(Engine.RunUntil(() =>
        {
            Gunner.Fire();
            seen.UnionWith(Object.FindObjectsOfType<Enemy>().Select(e => e.name));
            return Private<bool>(level, "sceneEnd");
        }, 200f));
        // Each cyclops row is one of the two kinds at even odds.
        Assert.Subset(seen, new HashSet<string> { "Squid(Clone)", "Donut(Clone)", "WorkerBee(Clone)" });
        Assert.Contains(seen, name => name.StartsWith("Cyclops"));
        // At the end every enemy is killed (a dying Cyclops3 keeps its own isDead and leaves 0.4 s later).
        Enemy[] atEnd = Object.FindObjectsOfType<Enemy>().Where(e => !e.isDead && e.transform.parent == null).ToArray();
        Engine.Run(0.5f);
        Assert.All(atEnd, e => Assert.True(e == null || e.isDead));
    }

    [Fact]
    public void StarFieldSpawnsEachSunAndEnemyAtItsTime()
    {
        TestWorld.Start();
        StarField level = EndlessScene.ScriptedLevel<StarField>();
        level.starSpawnTimes = new List<float> { 1f, 2f };
        level.startsToSpawn = new List<string> { "small", "big" };
        level.enemySpawnTimes = new List<float> { 1.5f, 2.5f, 3f };
        level.enemiesToSpawn = new List<string> { "cyclops1", "caterpillerLeft", "cydrills" };
        level.enemySpawnLocations = new List<Vector2> { new Vector2(0, 0.5f), new Vector2(-2.8f, 0.3f), new Vector2(0, 2f) };
        Engine.Run(1.6f);
        Assert.NotNull(GameObject.Find("smallSun(Clone)"));
        Assert.Single(Object.FindObjectsOfType<Cyclops1>());
        Engine.Run(2f);
        Assert.NotNull(GameObject.Find("bigSun(Clone)"));
        Assert.Single(Object.FindObjectsOfType<Caterpillar>());
        Assert.Single(Object.FindObjectsOfType<Cydrill>());
        Assert.Empty(level.enemySpawnTimes.Concat(level.starSpawnTimes));
    }

    [Fact]
    public void LowOrbitRunsItsTutorialToItsFirstWave()
    {
        TestWorld.Start();
        LowOrbit level = EndlessScene.ScriptedLevel<LowOrbit>();
        Text title = level.levelTitle.GetComponent<Text>();
        Engine.Run(4.5f);
        WarpDash();
        Assert.True(KillUntil(() => title.color.a > 0.5f, 30f));
        Assert.Null(GameObject.Find("circleButtonUI(Clone)"));
    }

    [Fact]
    public void YellowWavesManagerRunsAnEasyAndAMediumWaveToTheirEnds()
    {
        TestWorld.Start();
        YellowWavesManager manager = EndlessScene.ScriptedLevel<YellowWavesManager>();
        manager.easyYellowWavesService = EndlessScene.FillEnemies(manager.gameObject.AddComponent<EasyYellowWavesService>());
        manager.mediumYellowWavesService = EndlessScene.FillEnemies(manager.gameObject.AddComponent<MediumYellowWavesService>());
        manager.easyYellowWavesService.maxLevels = 24;
        manager.mediumYellowWavesService.maxLevels = 16;
        Engine.Step();
        manager.StartEasyWave();
        manager.StartMediumWave();
        Assert.True(KillUntil(() => manager.GetEasyLayersCompleted() == 1 && manager.GetMediumLayersCompleted() == 1, 90f));
        manager.ResetAllWaveStatuses();
        Assert.Equal(0, manager.GetEasyLayersCompleted() + manager.GetMediumLayersCompleted());
        Assert.False(manager.easyYellowWavesService.GetIsDone() || manager.mediumYellowWavesService.GetIsDone());
    }

    [Fact]
    public void TemplateSpawnsNothingAndTestZoneQuitsOnEscape()
    {
        TestWorld.Start();
        EndlessScene.ScriptedLevel<Template>();
        Engine.Build(() => new GameObject("Test Zone").AddComponent<TestZone>());
        var log = new List<string>();
        Debug.LogHandler = log.Add;
        Engine.Run(5f);
        Input.SetKey(KeyCode.Escape, true);
        Engine.Run(0.1f);
        Input.SetKey(KeyCode.Escape, false);
        Debug.LogHandler = null;
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
        Assert.Contains("Quit", log);
    }
}
