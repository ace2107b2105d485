// Jobs 13 and 14: entering initials and the local leaderboard (demo build), the Steam leaderboard.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Tests entering initials after a run, the local top-ten board kept in PlayerPrefs under Board,
/// and the Steam board's front end at game over and on the title.
/// </summary>
public class LeaderboardTests
{
    /// <summary>
    /// The PlayerPrefs key of the local board, trailing space included.
    /// </summary>
    const string Board = "Leaderboard - ";
    /// <summary>
    /// Ten entries in descending order from 40000 to 1000, each "XXX - " plus a seven-digit
    /// zero-padded score and a comma, so a new score must beat 1000 to enter.
    /// </summary>
    const string FullBoard = "KQZ - 0040000,VXB - 0035000,QWP - 0030000,ZKV - 0025000,XBQ - 0020000,PZW - 0015000,WQK - 0010000,BVX - 0005000,ZPQ - 0002500,AAA - 0001000,";

    static string Scene() => SceneManager.GetActiveScene().name;

    [Fact]
    public void EnteredInitialsAndTheScoreTakeTheirPlaceOnTheTitleBoard()
    {
        TestWorld.Start();
        ApplicationSettings.SetDemoBuild();
        Scenes.RegisterAll();
        PlayerPrefs.SetString(Board, FullBoard);
        // The score EnterInitials shows; after Title adds it to the board, it is left empty.
        PlayerPrefs.SetString("mostRecentScore", "0012000");
        SceneManager.LoadScene(InitialsScene.Name);
        Engine.Run(0.3f);
        EnterInitials enter = Object.FindObjectOfType<EnterInitials>();
        Assert.Equal("0012000", enter.score.text);

        // Up: B. Right, down: Z (wraps). Right twice wraps to the first letter; up again: C.
        foreach (KeyCode key in new[] { KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.UpArrow })
        {
            Play.Press(key);
        }
        // The third slot was never changed and keeps A, so the saved initials are "CZA".
        Assert.Equal("C", enter.initials[0].GetComponent<Text>().text);
        Assert.True(enter.initials[0].isSelected);

        // Return accepts the initials and loads Title.
        Play.Press(KeyCode.Return);
        Assert.Equal("Title", Scene());
        Assert.Equal("CZA", PlayerPrefs.GetString("mostRecentInitials"));

        // No Steam: Title hands the score to the local board, which keeps the top ten.
        Engine.Run(1f);
        Text board = Object.FindObjectOfType<DemoLeaderboard>().GetComponent<Text>();
        // Flat joins rows with " / ", so one Contains checks three neighbouring rows: 12000 goes
        // between 15000 and 10000, at 7th.
        Assert.Contains("6. PZW - 0015000 / 7. CZA - 0012000 / 8. WQK - 0010000", Flat(board.text));
        Assert.Contains("10. ZPQ - 0002500", Flat(board.text));
        // The board still holds ten entries, so the lowest (1000) is dropped.
        Assert.DoesNotContain("0001000", PlayerPrefs.GetString(Board));
        Assert.Equal("", PlayerPrefs.GetString("mostRecentScore"));
    }

    [Fact]
    public void OnlyANonZeroScoreThatBeatsAFullBoardIsEntered()
    {
        // (board, score, stays to enter initials)
        var cases = new[]
        {
            (FullBoard, "0001000", false),
            (FullBoard, "0001001", true),
            ("", "0000000", false),
            ("ABC - 0009000,", "0000005", true),
        };
        foreach (var (stored, score, entered) in cases)
        {
            TestWorld.Start();
            // Each case starts its own world and sets both prefs itself.
            ApplicationSettings.SetDemoBuild();
            Scenes.RegisterAll();
            PlayerPrefs.SetString(Board, stored);
            PlayerPrefs.SetString("mostRecentScore", score);
            SceneManager.LoadScene(InitialsScene.Name);
            Engine.Run(0.2f);
            // Without a score to enter, the initials scene goes straight on to Title.
            Assert.Equal(entered ? InitialsScene.Name : "Title", Scene());
            if (!entered)
            {
                // Nothing left for Title to add: its board stays (or starts) as it was.
                Assert.Equal("", PlayerPrefs.GetString("mostRecentScore"));
                Engine.Run(1f);
                // An empty stored board comes back as FullBoard, so Title fills an empty board
                // with these ten entries.
                Assert.Equal(stored.Length > 0 ? stored : FullBoard, PlayerPrefs.GetString(Board));
            }
        }
    }

    [Fact]
    public void TheLocalBoardKeepsEqualScoresInDescendingOrderAndNamesAnUnnamedOneAAA()
    {
        TestWorld.Start();
        ApplicationSettings.SetDemoBuild();
        Scenes.RegisterAll();
        // A score left by a run restarted with R: no initials.
        PlayerPrefs.SetString("mostRecentScore", "0020000");
        SceneManager.LoadScene("Title");
        // One second lets Title add 20000; with no initials saved, the entry is named AAA.
        Engine.Run(1f);

        // The trailing comma is trimmed first, so Split gives no empty last entry.
        string[] entries = PlayerPrefs.GetString(Board).TrimEnd(',').Split(',');
        Assert.Equal(10, entries.Length);
        Assert.Contains("AAA - 0020000", entries);
        Assert.Contains("XBQ - 0020000", entries);
        for (int i = 1; i < entries.Length; i++)
        {
            // Substring(6) skips "XXX - ", leaving the seven-digit score; since every score has
            // the same zero-padded width, an ordinal compare follows numeric order, and >= allows
            // ties.
            Assert.True(string.CompareOrdinal(entries[i - 1].Substring(6), entries[i].Substring(6)) >= 0, entries[i]);
        }
    }

    [Fact]
    public void SteamGameOverShowsTheRankAmongItsNeighboursKeepsTheBestAndTitleShowsTheTopTen()
    {
        TestWorld.Start();
        try
        {
            // Earlier runs: fourteen rivals score 1000 to 14000; the board file keeps them for the pilot's run.
            RivalsThenPilot(14);

            Player player = Play.InMain();
            Object.FindObjectOfType<PlayerScore>().AddToScore(2500);
            SteamLeaderboardFrontEnd board = Object.FindObjectOfType<SteamLeaderboardFrontEnd>();
            Play.LoseAllLives(player);
            // The restart menu is enabled once the game over's board rows are shown, within 5 s.
            Assert.True(Engine.RunUntil(() => board.restartMenu.isEnabled, 5f));

            // Rank 13: ranks 3 to 15 are shown, the player's row among them.
            AssertRows(board, 3, 15, 13, "Alvevia Pilot", "2500");
            Assert.Equal("Global - Regular", board.leaderboardHeader.text);
            Assert.Equal(1f, board.leaderboardPositions.color.a, 3);

            // Restart (first option, ready after the menu's input delay): a lower score does not replace the best.
            Engine.Run(0.3f);
            Play.Press(KeyCode.Space);
            // One more frame lets the reloaded Main scene start before its new Player is found.
            Engine.Step();
            player = Object.FindObjectOfType<Player>();
            Assert.False(player.GetIsDead());
            Object.FindObjectOfType<PlayerScore>().AddToScore(100);
            // The reload replaced the front end, so it is found again.
            board = Object.FindObjectOfType<SteamLeaderboardFrontEnd>();
            Play.LoseAllLives(player);
            Assert.True(Engine.RunUntil(() => board.restartMenu.isEnabled, 5f));
            // The 100-point run is below the best 2500, so rank 13 and its row stay the same.
            AssertRows(board, 3, 15, 13, "Alvevia Pilot", "2500");

            // Quit to title: its board shows the top ten.
            Engine.Run(0.3f);
            // Down to the second option, then Space, quits to Title.
            Play.Press(KeyCode.DownArrow);
            Play.Press(KeyCode.Space);
            Assert.Equal("Title", Scene());
            board = Object.FindObjectOfType<Title>().steamLeaderboardFrontEnd;
            // Title fills its board only after Steam answers, within 7 s.
            Assert.True(Engine.RunUntil(() => board.leaderboardPositions.text.Length > 0, 7f));
            AssertRows(board, 1, 10, 1, "Rival 14", "14000");
        }
        finally
        {
            Environment.SetEnvironmentVariable("STEAM_STANDIN_USER", null);
        }
    }

    [Fact]
    public void ASecondSubmitShowsItsNewRankAndSteamResultsReachTheGameOnlyInItsFrames()
    {
        TestWorld.Start();
        // The game thread's id, kept so log lines from other threads can be told apart.
        int game = Environment.CurrentManagedThreadId;
        var elsewhere = new List<string>();
        // Lines logged from any other thread are collected, under a lock because they can arrive
        // from several threads.
        Debug.LogHandler = line => { if (Environment.CurrentManagedThreadId != game) lock (elsewhere) elsewhere.Add(line); };
        try
        {
            RivalsThenPilot(3);

            Player player = Play.InMain();
            PlayerScore score = Object.FindObjectOfType<PlayerScore>();
            score.AddToScore(2500);
            SteamLeaderboardFrontEnd board = Object.FindObjectOfType<SteamLeaderboardFrontEnd>();
            Play.LoseAllLives(player);
            Assert.True(Engine.RunUntil(() => board.restartMenu.isEnabled, 5f));
            // With rivals at 1000 to 3000, 2500 ranks 2nd of 4.
            AssertRows(board, 1, 4, 2, "Alvevia Pilot", "2500");

            // The same board takes a second, better score: its new rank and neighbours show, even after a frame
            // that takes longer than a second.
            score.AddToScore(5000);
            score.UpdateSteamLeaderboard();
            // The sleep makes the next frame's real time run past one second.
            Thread.Sleep(1500);
            Assert.True(Engine.RunUntil(() => board.leaderboardScores.text.Contains("7500"), 3f));
            AssertRows(board, 1, 4, 1, "Alvevia Pilot", "7500");
            lock (elsewhere)
            {
                Assert.Empty(elsewhere);
            }
        }
        finally
        {
            Debug.LogHandler = null;
            Environment.SetEnvironmentVariable("STEAM_STANDIN_USER", null);
        }
    }

    /// <summary>Rivals 1..count score 1000 each apart in earlier runs; then the pilot signs in at the title.</summary>
    static void RivalsThenPilot(int count)
    {
        // Rival 0 opens Title once so the board is ready before the rivals post.
        SteamTitle("Rival 0");
        for (int i = 1; i <= count; i++)
        {
            SignIn("Rival " + i);
            // Rival i posts 1000 * i, e.g. Rival 3 posts 3000.
            SteamLeaderboard.UpdateScore(1000 * i);
        }
        // Resets the engine before the pilot's title run in a new process.
        Engine.Reset();
        SteamTitle("Alvevia Pilot");
    }

    static void SteamTitle(string user)
    {
        TestWorld.NewProcess();
        SignIn(user);
        Scenes.RegisterAll();
        SceneManager.LoadScene("Title");
        // Waits up to 2 s for the Steam board to be ready.
        Assert.True(Engine.RunUntil(SteamLeaderboard.IsReady, 2f));
    }

    static void SignIn(string user)
    {
        // The user name is set in the environment before SteamAPI.Init is called.
        Environment.SetEnvironmentVariable("STEAM_STANDIN_USER", user);
        Steamworks.SteamAPI.Init();
    }

    static void AssertRows(SteamLeaderboardFrontEnd board, int first, int last, int rank, string name, string score)
    {
        // The positions text ends in a newline, which is trimmed so Split gives one row per rank
        // shown.
        string[] positions = board.leaderboardPositions.text.TrimEnd('\n').Split('\n');
        Assert.Equal(last - first + 1, positions.Length);
        Assert.Equal(first + ". ", positions[0]);
        Assert.Equal(last + ". ", positions[^1]);
        // Names and scores are indexed by rank - first, e.g. rank 13 shown from 3 is row 10.
        Assert.Equal(name, board.leaderboardNames.text.Split('\n')[rank - first]);
        Assert.Equal(score, board.leaderboardScores.text.Split('\n')[rank - first]);
    }

    static string Flat(string s) => s.Replace("\n", " / ");
}
