// Job 16: the debug tools' scenes: the debug canvas's enemy groups, the slow-down, the DPS dummy, the wave services'
// test switches and their "Next Wave" button.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DebugToolsTests
{
    [Fact]
    public void DebugSceneShowsTheGroupsRunsSlowCountsTheShipsHitsAndWaveTestRunsItsTestWaves()
    {
        TestWorld.Start();
        Scenes.RegisterAll();
        SceneManager.LoadScene("Debug");
        Engine.Step();
        var groups = Object.FindObjectOfType<DebugCanvas>().debugCurrentEnemyGroups;
        DamageCalculator dps = Object.FindObjectsOfType<DamageCalculator>().Single(d => d.calculationType == DamageCalculator.CalculationType.DPS);

        // Level 1 loads into Main and writes its wave's groups; the ship fires at the dummy above it.
        Input.SetKey(KeyCode.Z, true);
        Assert.True(Engine.RunUntil(() => groups.text != "", 6f));
        Assert.Matches(@"^Level 1  - Loop 1\nEasy (Spearheads|Bats)\n$", groups.text);
        Engine.Run(2.5f);
        Input.SetKey(KeyCode.Z, false);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(int.Parse(dps.hitsMesh.text) > 0 && dps.dpsHighMesh.text != "");

        var log = new List<string>();
        Debug.LogHandler = log.Add;
        SceneManager.LoadScene("Wave Test");
        Engine.Step();
        GUI.Press("Next Wave");
        Engine.Step();
        Assert.Contains("Started Easy Wave 1", log);
        // Medium's test wave 4 (cyclopes and cydrills) and hard's 1 (small squids) come after 3 s (6 s at the slow-down's half speed).
        Assert.True(Engine.RunUntil(() => GameObject.Find("CydrillsParent(Clone)") != null && GameObject.Find("Squid(Clone)") != null, 7f));
        Debug.LogHandler = null;
    }
}
