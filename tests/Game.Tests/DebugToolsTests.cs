// Job 16: the debug tools from their own start: the debug canvas's enemy groups, the slow-down, the DPS dummy,
// the wave services' test switches and their "Next Wave" button.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DebugToolsTests
{
    static List<string> Fight()
    {
        var log = new List<string>();
        TestWorld.Start();
        Debug.LogHandler = log.Add;
        Engine.Build(() =>
        {
            MainScene.Effects(Scenes.MainCamera());
            MainScene.Pause();
            MainScene.Hud();
            MainScene.Ship();
        });
        return log;
    }

    [Fact]
    public void TheDebugCanvasShowsTheLevelsCurrentEnemyGroups()
    {
        TestWorld.Start();
        Scenes.RegisterAll();
        SceneManager.LoadScene("Main");
        Engine.Step();
        DebugCanvas canvas = Prefabs.Add<DebugCanvas>(Prefabs.Ui(null, "Debug Canvas", Vector3.zero));
        canvas.debugCurrentEnemyGroups = Prefabs.Text(canvas.gameObject, "Enemy Groups", Vector3.zero, "");

        // Level 1 loads into Main; each wave writes its groups as it spawns.
        Text text = canvas.debugCurrentEnemyGroups;
        Assert.True(Engine.RunUntil(() => text.text != "", 3f));
        Assert.Matches(@"^Level 1  - Loop 1\nEasy (Spearheads|Bats)\n$", text.text);
        string first = text.text;
        // Cleared, the wave ends and the next one shows instead.
        Assert.True(Engine.RunUntil(() =>
        {
            foreach (Enemy enemy in Object.FindObjectsOfType<Enemy>())
            {
                Object.Destroy(enemy.gameObject);
            }
            return text.text != first;
        }, 10f));
        Assert.StartsWith("Level 1  - Loop 1\n", text.text);
    }

    [Fact]
    public void TheSlowDownHoldsTimeScaleWhileOnAndRestoresItWhenOff()
    {
        TestWorld.Start();
        DebugSlowDown slowDown = new GameObject("Debug Slow Down").AddComponent<DebugSlowDown>();
        slowDown.speed = 0.25f;
        slowDown.enableSlowDown = true;
        Engine.Run(1f);
        Assert.Equal(0.25f, Time.timeScale);
        Assert.InRange(Time.time, 0.2f, 0.3f);

        Time.timeScale = 1f;
        Engine.Step();
        Assert.Equal(0.25f, Time.timeScale);
        slowDown.enableSlowDown = false;
        Engine.Step();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheDpsDummyShowsEachSecondsHitsAndDamageAndKeepsThePeak()
    {
        Fight();
        DamageCalculator Dummy(DamageCalculator.CalculationType type)
        {
            DamageCalculator dummy = Prefabs.Scene<DamageCalculator>("DPS Dummy", new Vector3(0, 1), Enemy.ENEMY_TAG,
                d => d.calculationType = type, typeof(BoxCollider2D));
            dummy.hitsMesh = Prefabs.Child(dummy.gameObject, "Hits", Vector3.zero).AddComponent<TextMesh>();
            dummy.damageMesh = Prefabs.Child(dummy.gameObject, "Damage", Vector3.zero).AddComponent<TextMesh>();
            dummy.dpsHighMesh = Prefabs.Child(dummy.gameObject, "Peak", Vector3.zero).AddComponent<TextMesh>();
            return dummy;
        }
        DamageCalculator dps = Dummy(DamageCalculator.CalculationType.DPS);
        DamageCalculator total = Dummy(DamageCalculator.CalculationType.TotalDamage);
        Engine.Step();
        float health = dps.health;

        for (int i = 0; i < 3; i++)
        {
            dps.Damage(2f);
            total.Damage(1.5f);
        }
        // The total counter shows at once; the DPS one on its one-second tick.
        Assert.Equal(("3", "4.5"), (total.hitsMesh.text, total.damageMesh.text));
        Assert.Equal("", dps.damageMesh.text);
        Engine.Run(1f);
        Assert.Equal(("3", "6", "6"), (dps.hitsMesh.text, dps.damageMesh.text, dps.dpsHighMesh.text));

        dps.Damage(2f);
        Engine.Run(1f);
        Assert.Equal(("1", "2", "6"), (dps.hitsMesh.text, dps.damageMesh.text, dps.dpsHighMesh.text));
        Assert.Equal(health, dps.health);
        Assert.NotNull(dps);
    }

    [Fact]
    public void TheWaveServicesTestSwitchesReplayTheirTestWaveAndNextWaveStepsThroughTheWaves()
    {
        List<string> log = Fight();
        GameObject services = new GameObject("Wave Services");
        WaveServiceEasy easy = EndlessScene.FillEnemies(Prefabs.Add<WaveServiceEasy>(services));
        easy.isTesting = true;
        easy.testLevel = 1;
        WaveServiceHard hard = EndlessScene.FillEnemies(Prefabs.Add<WaveServiceHard>(services));
        hard.isTesting = true;
        hard.testLevel = 1;
        int Count(string name) => Object.FindObjectsOfType<Enemy>().Count(e => e.name.StartsWith(name));
        void Clear()
        {
            foreach (Enemy enemy in Object.FindObjectsOfType<Enemy>())
            {
                Object.Destroy(enemy.gameObject);
            }
            Engine.Step();
        }

        // Hard's test wave (small squids first) comes after 3 s, easy's (cyclopes) after 5 s.
        Assert.False(Engine.RunUntil(() => Count("Squid") + Count("Cyclops1") > 0, 2.9f));
        Assert.True(Engine.RunUntil(() => Count("Squid") > 0, 0.2f));
        Object.Destroy(hard);
        Clear();
        Assert.False(Engine.RunUntil(() => Count("Cyclops1") > 0, 1.8f));
        Assert.True(Engine.RunUntil(() => Count("Cyclops1") > 0, 0.2f));

        // Once the easy wave (three pairs) is cleared the same wave comes again 5 s later.
        Assert.True(Engine.RunUntil(() => Count("Cyclops1") == 6, 3f));
        Clear();
        Assert.False(Engine.RunUntil(() => Count("Cyclops1") > 0, 4.5f));
        Assert.True(Engine.RunUntil(() => Count("Cyclops1") > 0, 1f));

        // "Next Wave" starts the waves in order, up to maxLevels.
        WaveServiceEasy stepper = EndlessScene.FillEnemies(Prefabs.Add<WaveServiceEasy>(new GameObject("Stepper")));
        stepper.runThrough = true;
        stepper.maxLevels = 2;
        for (int i = 0; i < 3; i++)
        {
            GUI.Press("Next Wave");
            Engine.Step();
        }
        Assert.Equal(new[] { "Started Easy Wave 1", "Started Easy Wave 2", "No More Levels" },
            log.Where(l => l.StartsWith("Started") || l.StartsWith("No More")));
        Debug.LogHandler = null;
    }
}
