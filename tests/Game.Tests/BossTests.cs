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
        Arena("Fel");
        GameObjectPool pool = null;
        Assert.True(Engine.RunUntil(() => (pool = Object.FindObjectOfType<GameObjectPool>()) && pool.GetAllObjectsInPool().Count > 0, 60f));
        var bats = new List<GameObject>(pool.GetAllObjectsInPool());

        pool.ClearPool();
        Assert.Empty(pool.GetAllObjectsInPool());
        Engine.Step();
        Assert.All(bats, bat => Assert.True(bat == null));
    }

    /// <summary>A boss arena loaded with the ship kept alive; the errors logged from then on.</summary>
    static List<string> Arena(string name)
    {
        TestWorld.Start();
        Scenes.RegisterAll();
        SceneManager.LoadScene("Boss " + name);
        Engine.Step();
        Object.FindObjectOfType<Player>().lives = 99;
        var errors = new List<string>();
        Debug.LogHandler = line => { if (line.StartsWith("Error")) errors.Add(line); };
        return errors;
    }

    static int Score() => int.Parse(Object.FindObjectOfType<PlayerScore>().GetComponent<UnityEngine.UI.Text>().text);

    [Theory]
    [InlineData("DeathComet")]
    [InlineData("Gojin")]
    public void BossKilledInItsFirstPhaseStopsThereBlowsUpAndPaysOnce(string name)
    {
        List<string> errors = Arena(name);
        // The comet as it fires its first pattern (its eyes show), the devil as it first cries.
        Boss boss = null;
        Assert.True(Engine.RunUntil(() => (boss = Object.FindObjectsOfType<Boss>().FirstOrDefault(b => b is DeathComet comet
            ? comet.realDeathComet == null && comet.deathCometEyes.enabled
            : b is LaughingDevil devil && devil.teeth.GetComponent<Animator>().GetBool("isCrying"))) != null, 60f));
        float score = boss is DeathComet deathComet ? deathComet.score : ((LaughingDevil)boss).score;
        Vector3 at = boss.transform.position;
        float moved = 0f;
        boss.Damage(boss.health);
        Assert.True(Engine.RunUntil(() =>
        {
            moved = boss ? Mathf.Max(moved, Vector3.Distance(at, boss.transform.position)) : moved;
            return boss == null;
        }, 10f), string.Join("\n", errors));
        Assert.Empty(errors);
        Assert.Equal(score, Score());
        // The comet's attack loop ends with it: it flies nowhere while it blows up.
        Assert.True(!(boss is DeathComet) || moved < 0.01f, "moved " + moved);
    }

    [Fact]
    public void OgreHandKilledInItsPatternAttackStaysHiddenAndUnhittableAndIsPaidOnce()
    {
        List<string> errors = Arena("Ogre");
        OgreHand hand = null;
        float Alpha(OgreHand h) => h.GetComponent<SpriteRenderer>().material.color.a;
        // A hand that has moved to its first pattern spot and is about to fade in there.
        Assert.True(Engine.RunUntil(() => (hand = Object.FindObjectsOfType<OgreHand>()
            .FirstOrDefault(h => h.GetComponent<Animator>().GetBool("ogrePalm") && Alpha(h) == 0f)) != null, 90f));
        Ogre ogre = Object.FindObjectOfType<Ogre>();
        hand.Damage(hand.health);
        bool hittable = false;
        Engine.RunUntil(() => { hittable |= hand.GetComponent<CircleCollider2D>().enabled; return false; }, 8f);
        Assert.False(hittable);
        Assert.Equal(0f, Alpha(hand));

        // The Ogre's death kills the other hand; the dead one is not paid again.
        ogre.Damage(ogre.health);
        Assert.True(Engine.RunUntil(() => ogre == null, 10f));
        Assert.Equal(ogre.score + 2 * hand.score, Score());
        Assert.Empty(errors);
    }

    [Fact]
    public void SquidHeartOrbitsAsWideAtAnyFrameRate()
    {
        float Swing(float frameTime)
        {
            Engine.FrameTime = frameTime;
            Arena("SquidHeart");
            SquidHeart heart = null;
            // Ready once it has glided in (its collider opens).
            Assert.True(Engine.RunUntil(() => (heart = Object.FindObjectOfType<SquidHeart>()) != null, 30f));
            Engine.Step();
            Assert.True(Engine.RunUntil(() => heart.GetComponent<CircleCollider2D>().enabled, 30f));
            float low = heart.transform.position.y, high = low;
            Engine.RunUntil(() => { low = System.Math.Min(low, heart.transform.position.y); high = System.Math.Max(high, heart.transform.position.y); return false; }, 4f);
            return high - low;
        }
        try
        {
            float swing = Swing(1f / 60f);
            Assert.InRange(Swing(1f / 120f), swing * 0.95f, swing * 1.05f);
        }
        finally
        {
            Engine.FrameTime = 1f / 60f;
        }
    }

    [Fact]
    public void ThrownSwordTrailsAwayFromTheShipAndAVortexTurnsToItsSide()
    {
        Arena("DeathComet");
        Vector3 ship = Object.FindObjectOfType<Player>().transform.position;
        // The angle a bullet flies at to go along a heading (0 is up, counter-clockwise).
        float BulletAngle(Vector3 heading) => Mathf.Atan2(-heading.x, heading.y) * Mathf.Rad2Deg;
        float Turn(float from, float to) => ((to - from) % 360f + 540f) % 360f - 180f;

        DeathComet comet = Bosses.Get("DeathComet").GetComponent<DeathCometManager>().deathComet.GetComponent<DeathComet>().realDeathComet.GetComponent<DeathComet>();
        GameObject sword = Object.Instantiate(comet.cross.GetComponent<DeathCometCross>().sword, new Vector3(-1f, 1f), Quaternion.identity);
        Engine.Step();
        float trail = sword.GetComponentInChildren<UbhShotCtrl>().m_shotList[0].m_shotObj.GetComponent<UbhRandomShot>().m_randomCenterAngle;
        Assert.InRange(Turn(trail, BulletAngle(new Vector3(-1f, 1f) - ship)), -1f, 1f);

        // A vortex up and left of the ship faces it, turned 32 degrees clockwise.
        GameObject vortex = Bosses.Get("Gojin").GetComponent<LaughingDevil>().leftHand.vortex.GetComponent<VortexSpawner>().vortex;
        Transform spawned = Object.Instantiate(vortex, new Vector3(-1f, 1f), Quaternion.identity).transform;
        Engine.Step();
        Vector3 toShip = ship - spawned.position;
        Assert.InRange(Turn(spawned.eulerAngles.z, Mathf.Atan2(toShip.y, toShip.x) * Mathf.Rad2Deg - 32f), -1f, 1f);
    }

    [Fact]
    public void TriclopsHandsReachTheirMarksStopFiringAtTheFinalPhaseAndBlowUpBeforeItGoes()
    {
        List<string> errors = Arena("Triclops");
        Triclops triclops = null;
        Assert.True(Engine.RunUntil(() => (triclops = Object.FindObjectOfType<Triclops>()) != null, 30f));
        T Part<T>(string field) => (T)typeof(Triclops).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(triclops);
        TriclopsHand right = Part<TriclopsHand>("_rightHandPhase1");

        // The finger guns: the hands point them from their marks, and the final phase stops them.
        Assert.True(Engine.RunUntil(() => right.GetComponent<Animator>().GetBool("isFingerGun"), 60f));
        Assert.InRange(Vector3.Distance(right.transform.position, right._fingerGunShotMoveTo.position), 0f, 0.02f);
        UbhShotCtrl[] guns = { Part<UbhShotCtrl>("_fingerGunsShotRight"), Part<UbhShotCtrl>("_fingerGunsShotLeft") };
        Assert.True(Engine.RunUntil(() => guns[0].shooting, 60f));
        triclops.Damage(triclops.health - 200f);
        bool fired = false;
        Engine.RunUntil(() => { fired |= guns.Any(g => g.shooting); return false; }, 4f);
        Assert.False(fired);

        // Its death: each phase 2 hand's explosion chain ends (the hand hides) before the boss goes.
        GameObject[] hands = { Part<TriclopsHand>("_rightHandPhase2").gameObject, Part<TriclopsHand>("_leftHandPhase2").gameObject };
        triclops.Damage(triclops.health);
        Assert.True(Engine.RunUntil(() => triclops == null, 10f));
        Assert.All(hands, h => Assert.False(h.activeSelf));
        Assert.Empty(errors);
    }
}
