// Shared test set-up: a fresh engine, PlayerPrefs in a temp file, a seeded Random.
using System;
using System.IO;
using UnityEngine;

public static class TestWorld
{
    public static void Start(int seed = 1)
    {
        Engine.Reset();
        PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), $"playerprefs-{Guid.NewGuid():N}.txt");
        UnityEngine.Random.InitState(seed);
    }
}
