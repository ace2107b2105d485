// Job 8: each scripted level's scene runs its own script: tutorials, waves, suns, test waves; the template spawns nothing.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ScriptedLevelTests
{
    [Theory]
    [InlineData("DemoLevel", "warpDashTutorial(Clone)")]
    [InlineData("LowOrbit", "warpDashTutorial(Clone)")]
    [InlineData("SpaceBugBattles1", "Donut(Clone)")]
    [InlineData("StarField", "Big Sun(Clone)")]
    [InlineData("YellowWaves", "Ghost(Clone)")]
    [InlineData("Template", null)]
    public void ScriptedLevelSceneSpawnsWhatItsScriptSays(string scene, string spawned)
    {
        TestWorld.Start();
        Scenes.RegisterAll();
        SceneManager.LoadScene(scene);
        bool seen = Engine.RunUntil(() => { Gunner.Fire(); return spawned != null && GameObject.Find(spawned) != null; }, 20f);
        Assert.Equal(spawned != null, seen);
        Assert.True(seen || Object.FindObjectsOfType<Enemy>().Length == 0);
    }
}
