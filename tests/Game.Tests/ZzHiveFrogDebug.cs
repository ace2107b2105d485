using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ZzHiveFrogDebug
{
    readonly ITestOutputHelper output;
    public ZzHiveFrogDebug(ITestOutputHelper output) { this.output = output; }

    [Theory]
    [InlineData("BullFrog", true, 60)]
    [InlineData("KnightMK1", true, 60)]
    [InlineData("TheHive", false, 60)]
    public void Trace(string name, bool group, int seconds)
    {
        TestWorld.Start();
        var log = new System.Collections.Generic.List<string>();
        Debug.LogHandler = l => log.Add($"{Time.time:F1} {l}");
        BossManager manager = null;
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
            manager.buddy = manager.ogre = manager.vaktern = manager.calamaro = manager.gojin = manager.fel = manager.deathComet = manager.theHive = Bosses.Get("TheHive");
        });
        Engine.Step();
        GameObject root = group ? Object.Instantiate(Bosses.Get(name), Vector3.zero, Quaternion.identity) : null;
        if (!group) { manager.Config(new BossConfig(1, 1, 1)); manager.GetNextBoss(); }
        for (int s = 0; s < seconds * 4; s++)
        {
            Engine.Run(0.25f);
            foreach (Enemy enemy in Object.FindObjectsOfType<Enemy>().ToList())
            {
                if (enemy && !enemy.isDead && enemy.GetComponents<Collider2D>().Any(c => c.enabled))
                {
                    enemy.Damage(3);
                }
            }
            if (s % 8 == 0)
            {
                var enemies = Object.FindObjectsOfType<Enemy>().Select(e => $"{e.name}({e.health:F0})");
                log.Add($"{Time.time:F1} pxl={Object.FindObjectsOfType<PXL>().Length} q={Object.FindObjectOfType<TheQueen>()!=null} root={(root != null)} bullets={Object.FindObjectsOfType<UbhBullet>().Length} [{string.Join(", ", enemies)}]");
            }
        }
        foreach (string l in log) output.WriteLine(l);
    }
}
