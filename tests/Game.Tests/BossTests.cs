// Job 10: each boss enters with warning, name, health bar and music, attacks, takes the ship's fire, dies, pays out and hands on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BossTests
{
    /// <summary>The fight's scene: camera, effects, pause, HUD with the boss health bar, the ship, a BossManager whose every slot holds prefab.</summary>
    static BossManager Arena(List<string> errors, GameObject prefab)
    {
        BossManager manager = null;
        Debug.LogHandler = line => { if (line.StartsWith("Error")) errors.Add(line); };
        Engine.Build(() =>
        {
            Camera camera = Scenes.MainCamera();
            camera.gameObject.AddComponent<Kino.AnalogGlitch>();
            MainScene.Effects(camera);
            MainScene.Pause();
            MainScene.Hud();
            MainScene.Ship().lives = 99;
            Bosses.HealthBar(Prefabs.Ui(null, "Boss UI", Vector3.zero));
            manager = EndlessScene.Bosses(new GameObject("Boss Manager"));
            manager.bossMusic.clip = AudioClip.Create("Boss Theme", 120f);
            manager.buddy = manager.ogre = manager.vaktern = manager.calamaro = prefab;
            manager.gojin = manager.fel = manager.deathComet = manager.theHive = prefab;
        });
        Engine.Step();
        return manager;
    }

    /// <summary>
    /// The ship's fire: every quarter second each enemy part open to hits (an enabled collider) takes
    /// damage, until done; notes whether the boss's bullets flew meanwhile.
    /// </summary>
    static bool Fight(System.Func<bool> done, float damage, ref bool shotsFired)
    {
        bool fired = false;
        // Shots reach what was already in play at the last volley (a part spawned this frame has not started yet).
        var inPlay = new HashSet<Enemy>();
        bool result = Engine.RunUntil(() =>
        {
            fired |= Object.FindObjectsOfType<UbhBullet>().Length > 0 || Object.FindObjectsOfType<EnemyBullet>().Length > 0;
            if (Engine.Frame % 15 == 0)
            {
                List<Enemy> enemies = Object.FindObjectsOfType<Enemy>().ToList();
                foreach (Enemy enemy in enemies)
                {
                    if (enemy && inPlay.Contains(enemy) && !enemy.isDead && enemy.GetComponents<Collider2D>().Any(c => c.enabled))
                    {
                        enemy.Damage(damage);
                    }
                }
                inPlay = new HashSet<Enemy>(enemies);
            }
            return done();
        }, 120f);
        shotsFired = fired;
        return result;
    }

    static int Score()
    {
        return int.Parse(Object.FindObjectOfType<PlayerScore>().GetComponent<Text>().text);
    }

    [Theory]
    [InlineData("Buddy")]
    [InlineData("Ogre")]
    [InlineData("Vaktern")]
    [InlineData("Gojin")]
    [InlineData("VakternEye")]
    [InlineData("Calamaro")]
    [InlineData("Fel")]
    public void BossFromBossManagerEntersFightsDiesPaysOutAndHandsOn(string name)
    {
        TestWorld.Start();
        var errors = new List<string>();
        BossManager manager = Arena(errors, Bosses.Get(name));
        manager.Config(new BossConfig(1, 1, 1));

        // EndlessMode's boss wave: the warning, then the boss.
        manager.PlayBossTransition();
        Assert.True(Object.FindObjectOfType<Kino.AnalogGlitch>().enabled);
        Engine.Run(4f);
        GameObject boss = manager.GetNextBoss();
        Boss script = boss.GetComponent<Boss>();
        Engine.Run(1f);

        BossWarning warning = manager.GetComponentInChildren<BossWarning>();
        Assert.Equal(script.bossName, warning.bossName.text);
        Assert.True(Object.FindObjectOfType<BossHealthBar>().GetComponentsInChildren<Image>()[2].color.a > 0.5f);
        // Some bosses (Fel) fly in first and strike up their music later.
        Engine.RunUntil(() => manager.bossMusic.isPlaying || manager.customTrack.isPlaying, 20f);
        AudioSource music = new[] { manager.bossMusic, manager.customTrack }.Single(track => track.isPlaying);

        bool shotsFired = false;
        Assert.True(Fight(() => boss == null, 5f, ref shotsFired), name + " never died");
        Assert.True(shotsFired);
        Assert.Empty(errors);
        Assert.True(Score() > 0);

        // EndlessMode waits while the boss lives, then goes on; the boss music has faded out.
        Engine.Run(3f);
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void TheHiveSendsItsSwarmThenFightsBreaksIntoTheQueenAndDiesWithHer()
    {
        TestWorld.Start();
        var errors = new List<string>();
        BossManager manager = Arena(errors, Bosses.Get("TheHive"));
        manager.Config(new BossConfig(1, 1, 1));
        GameObject hive = manager.GetNextBoss();
        TheHive script = hive.GetComponent<TheHive>();

        // The intro waves (bees, then wasps that must be shot down) come before the name, the bar and the music.
        bool shotsFired = false;
        Assert.True(Fight(() => Object.FindObjectOfType<BossHealthBar>().GetComponentsInChildren<Image>()[2].color.a > 0.5f, 10f, ref shotsFired));
        Assert.Equal("THE HIVE", manager.GetComponentInChildren<BossWarning>().bossName.text);
        Assert.True(manager.customTrack.isPlaying);

        // Breaking the segments cracks the hive open and releases the queen; her hits wear down both.
        Assert.True(Fight(() => Object.FindObjectOfType<TheQueen>() != null, 5f, ref shotsFired));
        Assert.Equal(2, script.currentPhase);
        Assert.True(Fight(() => hive == null, 5f, ref shotsFired));
        Assert.True(shotsFired);
        Assert.True(errors.Count == 0, string.Join("\n", errors));
        Assert.True(Score() >= 800);
        Engine.Run(3f);
        Assert.False(manager.customTrack.isPlaying);
    }

    [Theory]
    [InlineData("BullFrog")]
    [InlineData("KnightMK1")]
    public void LevelBossGroupFightsThroughItsPhasesAndEndsItsWave(string name)
    {
        TestWorld.Start();
        var errors = new List<string>();
        Arena(errors, null);
        EnemyGroup group = Object.Instantiate(Bosses.Get(name), Vector3.zero, Quaternion.identity).GetComponent<EnemyGroup>();
        Engine.Run(1f);
        if (name == "BullFrog")
        {
            Assert.Equal("BULLFROG", Object.FindObjectOfType<BossWarning>().bossName.text);
        }

        // BullFrog's second phase and its eyes' score; the knight's last phase and the pixels its death scatters.
        bool shotsFired = false, phase2 = false, pixels = false;
        // LevelManager's WaitForGroups ends once the group has destroyed itself.
        Assert.True(Fight(() =>
        {
            phase2 |= Object.FindObjectOfType<BullFrogPhase2>() != null || Object.FindObjectOfType<KnightMK1>()?.finalHealth < 50f;
            pixels |= Object.FindObjectsOfType<PXL>().Length > 0;
            return group == null;
        }, 5f, ref shotsFired), name + " never ended");
        Assert.True(phase2);
        Assert.True(shotsFired);
        Assert.True(errors.Count == 0, string.Join("\n", errors));
        Assert.True(name == "BullFrog" ? Score() >= 1000 : pixels);
    }

    [Fact]
    public void DeathCometFliesInThenFightsThroughItsThreePhasesDiesAndHandsOn()
    {
        TestWorld.Start();
        var errors = new List<string>();
        BossManager manager = Arena(errors, Bosses.Get("DeathComet"));
        manager.Config(new BossConfig(0, 0, 1));
        manager.PlayBossTransition();
        Engine.Run(4f);
        // BossManager spawns the DeathCometManager (EndlessMode waits on it); the comet flies in before the real one shows.
        GameObject boss = manager.GetNextBoss();
        Assert.True(Engine.RunUntil(() => manager.customTrack.isPlaying, 25f));
        DeathComet comet = Object.FindObjectsOfType<DeathComet>().Single(c => c.realDeathComet == null);
        Assert.Equal("DEATH COMET", manager.GetComponentInChildren<BossWarning>().bossName.text);

        bool shotsFired = false;
        Assert.True(Fight(() => comet.phase == 3, 5f, ref shotsFired));
        Assert.True(shotsFired);
        Assert.True(Fight(() => boss == null, 5f, ref shotsFired));
        Assert.Empty(errors);
        // The kill pays in Damage and again in Death.
        Assert.True(Score() >= 3000);
        Engine.Run(3f);
        Assert.False(manager.customTrack.isPlaying);
    }

    [Fact]
    public void TriclopsLevelBossGroupAttacksLosesItsHandsDiesAndEndsItsWave()
    {
        TestWorld.Start();
        var errors = new List<string>();
        BossManager manager = Arena(errors, null);
        EnemyGroup group = Object.Instantiate(Bosses.Get("Triclops"), Vector3.zero, Quaternion.identity).GetComponent<EnemyGroup>();
        Engine.Run(2f);
        Triclops triclops = group.GetComponentInChildren<Triclops>();
        Assert.Equal("TRICLOPS", manager.GetComponentInChildren<BossWarning>().bossName.text);
        Assert.True(manager.bossMusic.isPlaying);

        // Below 200 health the first hands blow up and the phase-2 hands slam until it dies.
        bool shotsFired = false;
        Assert.True(Fight(() => triclops.health <= 200, 2f, ref shotsFired));
        Assert.True(shotsFired);
        Engine.Run(3f);
        Assert.Equal(2, group.GetComponentsInChildren<TriclopsHand>().Length);
        Assert.True(Fight(() => group == null, 5f, ref shotsFired));
        Assert.Empty(errors);
        Assert.Equal(600, Score());
    }

    [Fact]
    public void DevilsPulpitMidBossGroupEntersFightsAndEndsItsWave()
    {
        TestWorld.Start();
        var errors = new List<string>();
        Arena(errors, null);
        EnemyGroup group = Object.Instantiate(Bosses.Get("DevilsPulpit"), Vector3.zero, Quaternion.identity).GetComponent<EnemyGroup>();
        Engine.Run(3f);
        DevilsPulpit pulpit = group.GetComponentInChildren<DevilsPulpit>();
        Assert.Equal(150f, pulpit.health);
        Assert.Equal(0.6f, pulpit.transform.position.y, 2);

        bool shotsFired = false;
        // LevelManager's WaitForGroups ends once the group has destroyed itself.
        Assert.True(Fight(() => group == null, 5f, ref shotsFired));
        Assert.True(shotsFired);
        Assert.Empty(errors);
        Assert.Equal(500, Score());
    }

    [Fact]
    public void BuggoShowsItsChainThenPassesItsHitsToTheHiveAndBlowsUpWithIt()
    {
        TestWorld.Start();
        var errors = new List<string>();
        Arena(errors, null);
        // The hive whose second phase Buggo was: its first phase (which would release the queen) over, its bar
        // shown, hit down to its second phase; Buggo inside it at the spawn location, linked back to it.
        TheHive hive = Object.Instantiate(Bosses.Get("TheHive"), new Vector3(0, 0.5f), Quaternion.identity).GetComponent<TheHive>();
        Engine.Step();
        hive.StopAllCoroutines();
        hive.DisplayHealthBar();
        hive.PlayBossMusic(hive.bossMusic);
        hive.Damage(hive.health - TheHive.PHASE_2_STARTING_HEALTH);
        Assert.Equal(2, hive.currentPhase);
        GameObject parent = Object.Instantiate(Bosses.Get("Buggo"), hive.buggoSpawnLocation.position, Quaternion.identity);
        parent.transform.SetParent(hive.transform);
        parent.GetComponentInChildren<Buggo>().theHive = hive;

        // Every segment shows before any can be hit; broken ones fly off at the ship as the hive's health falls.
        Engine.Run(1f);
        Assert.All(parent.GetComponentsInChildren<BuggoSegment>(), s => Assert.False(s.circle.enabled));
        bool shotsFired = false, detached = false;
        Assert.True(Fight(() =>
        {
            detached |= Object.FindObjectsOfType<BuggoSegment>().Any(s => s.detached);
            return hive == null;
        }, 5f, ref shotsFired), string.Join("\n", errors));
        Assert.True(detached);
        Assert.True(shotsFired);
        Assert.Empty(Object.FindObjectsOfType<BuggoSegment>());
        Assert.True(errors.Count == 0, string.Join("\n", errors));
        // The hive's death pays once.
        Assert.Equal(800, Score());
    }

    [Fact]
    public void SquidHeartSettlesSpraysDiesAndGoesBackToTheTitle()
    {
        TestWorld.Start();
        Scenes.RegisterAll();
        var errors = new List<string>();
        Arena(errors, null);
        SquidHeart heart = Object.Instantiate(Bosses.Get("SquidHeart"), new Vector3(0, 2f), Quaternion.identity).GetComponent<SquidHeart>();

        // It is closed to hits until it has glided to the middle.
        bool shotsFired = false, sprayed = false;
        float firstHit = 0f;
        Assert.True(Fight(() =>
        {
            sprayed |= Object.FindObjectsOfType<Spread>().Length > 0;
            firstHit = firstHit == 0f && heart.health < 50f ? Time.time : firstHit;
            return heart.isDead;
        }, 5f, ref shotsFired));
        Assert.True(sprayed);
        Assert.True(firstHit > 6f);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Title", 10f));
        Assert.NotNull(Object.FindObjectOfType<Title>());
        Assert.True(errors.Count == 0, string.Join("\n", errors));
    }
}
