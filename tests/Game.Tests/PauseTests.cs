// Job 11: the pause action, the pause menu (resume, retry, title) and SuperAlveviaUtils.GameIsPaused.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PauseTests
{
    [Fact]
    public void PauseStopsTheRunAndShowsTheMenuUntilResumeIsChosen()
    {
        TestWorld.Start();
        Player player = Play.InMain();
        PauseManager pause = Object.FindObjectOfType<PauseManager>();
        Assert.False(SuperAlveviaUtils.GameIsPaused());

        Play.Press(KeyCode.Escape);
        Assert.True(SuperAlveviaUtils.GameIsPaused());
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1f, pause.pauseTitle.color.a);
        Assert.True(pause.pauseMenu.isEnabled);

        // The paused ship does not move.
        Vector3 at = player.transform.position;
        Input.SetKey(KeyCode.LeftArrow, true);
        Engine.Run(0.3f);
        Input.SetKey(KeyCode.LeftArrow, false);
        Assert.Equal(at, player.transform.position);

        // Resume is the first option; Space accepts.
        Play.Press(KeyCode.Space);
        Assert.False(SuperAlveviaUtils.GameIsPaused());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, pause.pauseTitle.color.a);
        Input.SetKey(KeyCode.LeftArrow, true);
        Engine.Run(0.3f);
        Input.SetKey(KeyCode.LeftArrow, false);
        Assert.True(player.transform.position.x < at.x);

        // The pause action toggles: a second press resumes as well.
        Play.Press(KeyCode.Escape);
        Play.Press(KeyCode.Escape);
        Assert.False(SuperAlveviaUtils.GameIsPaused());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RetryResetsTheRunAndReloadsTheSceneAndTitleLeavesIt()
    {
        TestWorld.Start();
        Player player = Play.InMain();
        GameVarsObject.Level = 3;
        GameVarsObject.Score = 900;
        GameVarsObject.Lives = 1;

        Play.Press(KeyCode.Escape);
        Play.Press(KeyCode.DownArrow);
        Play.Press(KeyCode.Space);
        Engine.Step();

        Assert.True(player == null);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.NotNull(Object.FindObjectOfType<Player>());
        Assert.Equal(1f, Time.timeScale);
        Assert.False(SuperAlveviaUtils.GameIsPaused());
        Assert.Equal((1, 0, 3), (GameVarsObject.Level, GameVarsObject.Score, GameVarsObject.Lives));

        // Pause again, down twice to "Title".
        Engine.Run(0.3f);
        Play.Press(KeyCode.Escape);
        Play.Press(KeyCode.DownArrow);
        Play.Press(KeyCode.DownArrow);
        Play.Press(KeyCode.Space);
        Engine.Step();
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        // No PauseManager in the title scene: the game is not paused.
        Assert.False(SuperAlveviaUtils.GameIsPaused());
    }
}
