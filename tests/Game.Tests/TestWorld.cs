// Shared test set-up: a fresh engine, PlayerPrefs and the Steam boards in temp files, a seeded Random.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class TestWorld
{
    public static void Start(int seed = 1)
    {
        Engine.Reset();
        PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), $"playerprefs-{Guid.NewGuid():N}.txt");
        Steamworks.SteamUserStats.Path = Path.Combine(Path.GetTempPath(), $"steamleaderboards-{Guid.NewGuid():N}.txt");
        UnityEngine.Random.InitState(seed);
        NewProcess();
    }

    /// <summary>The game's static state starts over, as when the game is launched again.</summary>
    public static void NewProcess()
    {
        SetStatic(typeof(ApplicationSettings), "demoBuild", false);
        SetStatic(typeof(ApplicationSettings), "hardcoreEndlessMode", false);
        SetStatic(typeof(SteamLeaderboard), "isReady", false);
        GameVarsObject.Level = 1;
        GameVarsObject.Score = 0;
        GameVarsObject.Lives = 3;
    }

    static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }
}
