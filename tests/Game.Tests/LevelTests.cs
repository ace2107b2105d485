using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    static HashSet<Enemy> showing = new HashSet<Enemy>();

    /// <summary>Kills every enemy that has shown for a frame (started), as the ship's shots would.</summary>
    static void KillShowing()
    {
        Enemy[] now = Object.FindObjectsOfType<Enemy>();
        foreach (Enemy enemy in now.Where(e => showing.Contains(e) && !e.isDead))
        {
            enemy.Damage(10000f);
        }
        showing = new HashSet<Enemy>(now);
    }

    [Fact]
    public void ClearedLevelWipesToTheNextAndTheLoopComesRoundHarder()
    {
        TestWorld.Start();
        Scenes.RegisterAll();
        SceneManager.LoadScene("Main");
        Engine.Step();
        LevelLoader loader = Object.FindObjectOfType<LevelLoader>();
        Prefabs.Set(loader, "_levelsToLoad", new List<string> { "Level 1" });
        ScreenWipe wipe = Object.FindObjectOfType<ScreenWipe>();

        var spawned = new List<string>();
        var seen = new HashSet<EnemyGroup>();
        LevelManager first = null;
        float wipeAtChange = -1;
        bool cameRound = Engine.RunUntil(() =>
        {
            LevelManager level = Object.FindObjectOfType<LevelManager>();
            first = first ?? level;
            if (level != first && wipeAtChange < 0)
            {
                wipeAtChange = wipe.transform.position.y;
            }
            foreach (EnemyGroup group in Object.FindObjectsOfType<EnemyGroup>().Where(seen.Add))
            {
                spawned.Add((loader.GetLoopNumber() == 1 ? "" : "loop 2: ") + group.name.Replace("(Clone)", "").Split(' ')[0]);
            }
            KillShowing();
            return spawned.Count(s => s.StartsWith("loop 2")) == 5;
        }, 300f);

        Assert.True(cameRound, string.Join(", ", spawned));
        // Loop 1, the curve's four waves of (easy, medium, hard) = (1,0,0) (1,0,0) (1,1,0) (1,1,1), the mid-boss as
        // the third wave, then the level's boss; loop 2 doubles every count.
        Assert.Equal(new[]
        {
            "Easy", "Easy", "Mid-Boss", "Easy", "Medium", "Easy", "Medium", "Hard", "DevilsPulpit",
            "loop 2: Easy", "loop 2: Easy", "loop 2: Easy", "loop 2: Easy", "loop 2: Mid-Boss",
        }, spawned);
        // The wipe covered the screen while the level changed.
        Assert.InRange(wipeAtChange, -0.1f, 0.1f);
        Assert.True(SceneManager.GetSceneByName("Level 1").isLoaded);
        Assert.Single(Object.FindObjectsOfType<LevelManager>());
    }

    [Fact]
    public void AWipeStartedWhileTheLastMoveIsUnderWayStillCoversTheScreen()
    {
        TestWorld.Start();
        Scenes.RegisterAll();
        SceneManager.LoadScene("Main");
        Engine.Run(0.5f);
        // The wipe is still leaving the screen (its first move takes 1 s); the next move takes 2 s.
        ScreenWipe wipe = Object.FindObjectOfType<ScreenWipe>();
        wipe.StartCoroutine(wipe.PlayScreenWipe());
        Engine.Run(2.1f);
        Assert.InRange(wipe.transform.position.y, -0.05f, 0.05f);
    }

    [Fact]
    public void WaveCountsAreTheCurveTruncatedTimesTheLoopEasyFirst()
    {
        TestWorld.Start();
        Engine.Build(() => LevelScenes.Build("Level 2"));
        WaveManager waves = Object.FindObjectOfType<WaveManager>();
        var curve = Prefabs.Curve((0, 2.6f, 1.2f, 0.4f), (1, 0.9f, 0f, 3f));

        List<List<EnemyGroup>> loop1 = waves.GetParseableWaves(2, 2, curve, 1);
        List<List<EnemyGroup>> loop2 = waves.GetParseableWaves(2, 2, curve, 2);

        string Kinds(List<EnemyGroup> wave) => string.Concat(wave.Select(g =>
            waves.easyGroups.Contains(g) ? "e" : waves.mediumGroups.Contains(g) ? "m" : waves.hardGroups.Contains(g) ? "h" : "?"));
        Assert.Equal(new[] { "eem", "hhh" }, loop1.Select(Kinds));
        Assert.Equal(new[] { "eeeemm", "hhhhhh" }, loop2.Select(Kinds));
    }

    /// <summary>The level's groups without the level: Main's ship and effects, and a level scene that does not play.</summary>
    static WaveManager Groups()
    {
        TestWorld.Start();
        Engine.Build(() =>
        {
            MainScene.Effects(Scenes.MainCamera());
            MainScene.Hud();
            MainScene.Ship();
            LevelScenes.Build("Level 1");
        });
        Object.FindObjectOfType<LevelManager>().playLevel = false;
        return Object.FindObjectOfType<WaveManager>();
    }

    [Fact]
    public void GroupsEndOnceAllTheirEnemiesAreDeadWithOrWithoutABonusScore()
    {
        WaveManager waves = Groups();
        EnemyGroup plain = Object.Instantiate(waves.easyGroups[0]);
        EnemyGroup bonus = Object.Instantiate(waves.hardGroups[0]);
        Assert.Equal(0, plain.bonusScore);
        Assert.True(bonus.bonusScore > 0);
        float plainEnd = -1, bonusEnd = -1, plainGone = -1, bonusGone = -1;
        plain.onEnd.AddListener(() => plainEnd = Time.time);
        bonus.onEnd.AddListener(() => bonusEnd = Time.time);

        // The first row shows, one enemy a frame; the bonus group's second row waits for its turn.
        Engine.Run(0.2f);
        Assert.All(plain.GetComponentsInChildren<Spearhead>(true), e => Assert.True(e.gameObject.activeSelf));
        Assert.All(bonus.GetComponentsInChildren<Bat>(true), e => Assert.False(e.gameObject.activeSelf));
        Assert.True(bonus.GetComponentsInChildren<Spearhead>(true).All(e => e.gameObject.activeSelf));

        Assert.True(Engine.RunUntil(() =>
        {
            KillShowing();
            if (plain == null && plainGone < 0) plainGone = Time.time;
            if (bonus == null && bonusGone < 0) bonusGone = Time.time;
            return plain == null && bonus == null;
        }, 20f));

        // onEnd comes the group's delay after the last death; without a bonus the group stays a second more.
        Assert.True(plainEnd > 0 && bonusEnd > 0);
        Assert.Equal(1f, plainGone - plainEnd, 1);
        Assert.Equal(0f, bonusGone - bonusEnd, 1);
    }

    [Fact]
    public void RandomizedGroupShowsItsUndelayedRowFirstAndEnds()
    {
        WaveManager waves = Groups();
        EnemyGroup group = Object.Instantiate(waves.mediumGroups[0]);
        Assert.True(group.randomizeGroup);
        var order = new List<string>();
        var seen = new HashSet<Enemy>();

        Assert.True(Engine.RunUntil(() =>
        {
            foreach (Enemy enemy in Object.FindObjectsOfType<Enemy>().Where(e => e.transform.parent?.name.StartsWith("Sub") == true && seen.Add(e)))
            {
                order.Add(enemy.transform.parent.name);
            }
            KillShowing();
            return group == null;
        }, 30f));

        // Row 0 (delay 0) first, then the delayed rows, every enemy shown once.
        Assert.Equal(15, order.Count);
        Assert.All(order.Take(4), row => Assert.Equal("Sub Group 0", row));
        Assert.DoesNotContain("Sub Group 0", order.Skip(4));
    }
}
