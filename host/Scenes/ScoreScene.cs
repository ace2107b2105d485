// Scene "Score" (the old start menu's Menu loads it): the local leaderboard.
using UnityEngine;

public static class ScoreScene
{
    public static void Build()
    {
        Scenes.MainCamera();
        GameObject canvas = Prefabs.Ui(null, "Canvas", Vector3.zero);
        Prefabs.Add<DemoLeaderboard>(Prefabs.Text(canvas, "Leaderboard", Vector3.zero, "").gameObject);
    }
}
