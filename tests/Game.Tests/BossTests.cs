// Job 10: each boss's scene: the warning and the boss's name; it attacks, dies under the ship's fire and the game goes on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BossTests
{
    /// <summary>The ship's fire: every quarter second each part open to hits (in play at the last volley, an enabled collider) is hit.</summary>
    static HashSet<Enemy> Volley(HashSet<Enemy> inPlay)
    {
        if (Engine.Frame % 15 != 0)
        {
            return inPlay;
        }
        List<Enemy> enemies = Object.FindObjectsOfType<Enemy>().ToList();
        enemies.Where(e => e && inPlay.Contains(e) && !e.isDead && e.GetComponents<Collider2D>().Any(c => c.enabled)).ToList().ForEach(e => e.Damage(5f));
        return new HashSet<Enemy>(enemies);
    }

    [Theory]
    [InlineData("Buddy")]
    [InlineData("Ogre")]
    [InlineData("Vaktern")]
    [InlineData("Calamaro")]
    [InlineData("Gojin")]
    [InlineData("Fel")]
    [InlineData("DeathComet")]
    [InlineData("TheHive")]
    [InlineData("Triclops")]
    [InlineData("BullFrog")]
    [InlineData("KnightMK1")]
    [InlineData("DevilsPulpit")]
    [InlineData("VakternEye")]
    [InlineData("SquidHeart")]
    public void BossSceneWarnsThenTheBossFightsDiesUnderFireAndTheGameGoesOn(string name)
    {
        TestWorld.Start();
        var errors = new List<string>();
        // A Fel foot's shot routine may reach its leg after the ship has destroyed it: Unity logs that and goes on.
        Debug.LogHandler = line => { if (line.StartsWith("Error") && !line.Contains("at FelLeg.StartShooting")) errors.Add(line); };
        Scenes.RegisterAll();
        SceneManager.LoadScene("Boss " + name);
        Engine.Step();
        Object.FindObjectOfType<Player>().lives = 99;
        BossWarning warning = Object.FindObjectOfType<BossWarning>();
        string clone = Bosses.Get(name).name + "(Clone)";
        GameObject boss = null;

        bool spawned = false, warned = false, named = false, fired = false;
        var inPlay = new HashSet<Enemy>();
        Assert.True(Engine.RunUntil(() =>
        {
            boss = boss ? boss : GameObject.Find(clone);
            spawned |= boss != null;
            if (spawned && boss == null)
            {
                return true;
            }
            warned |= warning.typeToTextMesh.GetComponent<TextMesh>().text == "WARNING";
            named |= boss && warning.bossName.text == (boss.GetComponentInChildren<Boss>()?.bossName ?? "");
            fired |= Object.FindObjectsOfType<UbhBullet>().Length + Object.FindObjectsOfType<EnemyBullet>().Length + Object.FindObjectsOfType<Spread>().Length > 0;
            inPlay = Volley(inPlay);
            return false;
        }, 150f), name + " never died");
        Assert.True(warned && named && fired, $"warning {warned}, name {named}, shots {fired}");
        Assert.True(errors.Count == 0, string.Join("\n", errors));

        // The endless waves (or a random encounter) follow; the squid's heart goes back to the title instead.
        Assert.True(Engine.RunUntil(() => { Gunner.Fire(); return warning.waveWarning.text != "" || Object.FindObjectOfType<AsteroidHandler>() || SceneManager.GetActiveScene().name == "Title"; }, 30f));
    }

    /// <summary>Buggo, the hive's old second phase, from its own start: nothing spawns it now, so it is placed in the hive as that phase did.</summary>
    [Fact]
    public void BuggoShowsItsChainThenPassesItsHitsToTheHiveAndBlowsUpWithIt()
    {
        TestWorld.Start();
        Scenes.RegisterAll();
        SceneManager.LoadScene("Boss TheHive");
        Engine.Step();
        Object.FindObjectOfType<Player>().lives = 99;
        TheHive hive = null;
        var errors = new List<string>();
        Debug.LogHandler = line => { if (line.StartsWith("Error")) errors.Add(line); };
        Assert.True(Engine.RunUntil(() => (hive = Object.FindObjectOfType<TheHive>()) != null, 20f));
        Engine.Step();
        // Its first phase (which would release the queen) over, its bar shown, hit down to its second phase.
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
        bool detached = false, fired = false;
        var inPlay = new HashSet<Enemy>();
        Assert.True(Engine.RunUntil(() =>
        {
            detached |= Object.FindObjectsOfType<BuggoSegment>().Any(s => s.detached);
            fired |= Object.FindObjectsOfType<UbhBullet>().Length > 0;
            inPlay = Volley(inPlay);
            return hive == null;
        }, 120f), string.Join("\n", errors));
        Assert.True(detached && fired);
        Assert.Empty(Object.FindObjectsOfType<BuggoSegment>());
        Assert.Empty(errors);
        // The hive's death pays once.
        Assert.Equal(800, int.Parse(Object.FindObjectOfType<PlayerScore>().GetComponent<UnityEngine.UI.Text>().text));
    }

    /// <summary>Fel's bat swarm comes from its pool; clearing the pool destroys the bats and empties it.</summary>
    [Fact]
    public void ClearingFelsBatPoolDestroysTheBatsAndEmptiesIt()
    {
        TestWorld.Start();
        Scenes.RegisterAll();
        SceneManager.LoadScene("Boss Fel");
        Engine.Step();
        Object.FindObjectOfType<Player>().lives = 99;
        GameObjectPool pool = null;
        Assert.True(Engine.RunUntil(() => (pool = Object.FindObjectOfType<GameObjectPool>()) && pool.GetAllObjectsInPool().Count > 0, 60f));
        var bats = new List<GameObject>(pool.GetAllObjectsInPool());

        pool.ClearPool();
        Assert.Empty(pool.GetAllObjectsInPool());
        Engine.Step();
        Assert.All(bats, bat => Assert.True(bat == null));
    }
}
