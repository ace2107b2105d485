using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HostTests
{
    [Fact]
    public void TitleBuiltByTheHostFadesInItsLogoThenTheLocalLeaderboard()
    {
        TestWorld.Start();
        Scenes.RegisterAll();
        SceneManager.LoadScene("Title");
        Engine.Run(0.2f);

        Title title = Object.FindObjectOfType<Title>();
        Text board = title.demoLeaderboard.GetComponent<Text>();
        Assert.Equal(0f, title.logo.color.a);
        Assert.Equal(0f, board.color.a);

        // The logo and tag line fade in over about 1.6 s.
        Engine.Run(1.6f);
        Assert.Equal(1f, title.logo.color.a, 3);
        Assert.Equal(1f, title.tagLine.color.a, 3);

        // No Steam: the demo build's local board is filled and, at 5 s, fades in as the logo fades out.
        Engine.Run(5.5f);
        Assert.True(ApplicationSettings.GetDemoBuild());
        Assert.Contains("1. KQZ - 0040000", board.text);
        Assert.Equal(1f, board.color.a, 3);
        Assert.Equal(0f, title.logo.color.a, 3);

        // The "v1.0" button opens the patch notes.
        GUI.Press("v1.0");
        Engine.Run(0.1f);
        Assert.Contains("v1.0 - Release.", GUI.Labels);
    }
}
