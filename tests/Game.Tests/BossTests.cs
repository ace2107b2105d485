// Job 10: each boss's scene: the warning and the boss's name; it attacks, dies under the ship's fire and the game goes on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BossTests
{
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
        Debug.LogHandler = line => { if (line.StartsWith("Error")) errors.Add(line); };
        Scenes.RegisterAll();
        SceneManager.LoadScene("Boss " + name);
        Engine.Step();
        Object.FindObjectOfType<Player>().lives = 99;
        BossWarning warning = Object.FindObjectOfType<BossWarning>();
        string clone = Bosses.Get(name).name + "(Clone)";
        GameObject boss = null;

        // The ship's fire: every quarter second each part open to hits (in play at the last volley, an enabled collider) is hit.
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
            if (Engine.Frame % 15 == 0)
            {
                List<Enemy> enemies = Object.FindObjectsOfType<Enemy>().ToList();
                enemies.Where(e => e && inPlay.Contains(e) && !e.isDead && e.GetComponents<Collider2D>().Any(c => c.enabled)).ToList().ForEach(e => e.Damage(5f));
                inPlay = new HashSet<Enemy>(enemies);
            }
            return false;
        }, 150f), name + " never died");
        Assert.True(warned && named && fired, $"warning {warned}, name {named}, shots {fired}");
        Assert.True(errors.Count == 0, string.Join("\n", errors));

        // The endless waves follow (the squid's heart goes back to the title instead).
        Assert.True(Engine.RunUntil(() => { Gunner.Fire(); return warning.waveWarning.text != "" || SceneManager.GetActiveScene().name == "Title"; }, 30f));
    }
}
