// Job 10: each boss enters with warning, name, health bar and music, attacks, takes the ship's fire, dies, pays out and hands on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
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
        bool result = Engine.RunUntil(() =>
        {
            fired |= Object.FindObjectsOfType<UbhBullet>().Length > 0;
            if (Engine.Frame % 15 == 0)
            {
                foreach (Enemy enemy in Object.FindObjectsOfType<Enemy>().ToList())
                {
                    if (enemy && !enemy.isDead && enemy.GetComponents<Collider2D>().Any(c => c.enabled))
                    {
                        enemy.Damage(damage);
                    }
                }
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
}
