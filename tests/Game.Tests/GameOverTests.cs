// Job 12: the last life ends the run, holding restart reloads "Main", the score is kept for the leaderboards.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameOverTests
{
    [Fact]
    public void HoldingRestartAfterTheLastLifeFillsTheMeterAndReloadsMain()
    {
        TestWorld.Start();
        ApplicationSettings.SetDemoBuild();
        Player player = Play.InMain();
        Image meter = Object.FindObjectOfType<RestartUI>().GetComponentInChildren<Image>();

        Play.LoseAllLives(player);
        Assert.True(player.GetIsDead());
        Assert.Equal("0", GameObject.Find("Lives").GetComponent<Text>().text);

        // A short hold fills part of the meter; letting go empties it.
        Input.SetKey(KeyCode.R, true);
        Engine.Run(0.5f);
        Assert.InRange(meter.fillAmount, 0.3f, 0.6f);
        Input.SetKey(KeyCode.R, false);
        Engine.Run(0.1f);
        Assert.Equal(0f, meter.fillAmount);

        Input.SetKey(KeyCode.R, true);
        Assert.True(Engine.RunUntil(() => player == null, 1.5f));
        Input.SetKey(KeyCode.R, false);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.False(Object.FindObjectOfType<Player>().GetIsDead());
    }

    [Fact]
    public void TheScoreIsKeptAndADemoRunGoesOnToEnteringInitials()
    {
        TestWorld.Start();
        ApplicationSettings.SetDemoBuild();
        Player player = Play.InMain();
        PlayerScore score = Object.FindObjectOfType<PlayerScore>();

        score.AddToScore(1000);
        score.AddToScore(250);
        Assert.Equal("0001250", score.GetComponent<Text>().text);
        Assert.Equal("0001250", PlayerPrefs.GetString("mostRecentScore"));

        // A score wider than seven digits is kept unpadded.
        score.AddToScore(12345000);
        Assert.Equal("12346250", PlayerPrefs.GetString("mostRecentScore"));

        Play.LoseAllLives(player);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == InitialsScene.Name, player.gameOverWait + 0.5f));
        Engine.Step();
        Assert.Equal("12346250", Object.FindObjectOfType<EnterInitials>().score.text);
    }
}

/// <summary>Playing the Main scene the host builds: key presses and losing the ship's lives.</summary>
static class Play
{
    public static Player InMain()
    {
        Scenes.RegisterAll();
        SceneManager.LoadScene("Main");
        Engine.Run(0.2f);
        return Object.FindObjectOfType<Player>();
    }

    /// <summary>Down for one frame, then up; waits past the menus' input delay.</summary>
    public static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
        Engine.Run(0.3f);
    }

    /// <summary>Enemy shots reach the ship by SendMessage("Damage"); each hit after the flashing ends.</summary>
    public static void LoseAllLives(Player player)
    {
        player.gameObject.SendMessage("Damage");
        while (player.lives > 0)
        {
            Engine.Run(player.invulnerableTime + 0.1f);
            player.gameObject.SendMessage("Damage");
        }
        Engine.Step();
    }
}
