// The scene files: one builder per scene name the game loads, registered with the SceneManager stand-in.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static readonly List<string> Names = new List<string>();

    public static void RegisterAll()
    {
        Names.Clear();
        Register("Title", TitleScene.Build);
        Register("Tutorial", TutorialScene.Build);
        Register("Main", MainScene.Build);
        foreach (string level in LevelScenes.Levels)
        {
            string name = level;
            Register(name, () => LevelScenes.Build(name));
        }
        Register(EndlessScene.Name, EndlessScene.Build);
        Register(InitialsScene.Name, InitialsScene.Build);
        Register("Score", ScoreScene.Build);
        PlayScenes.Register(Register);
    }

    static void Register(string name, System.Action build)
    {
        Names.Add(name);
        SceneManager.RegisterScene(name, build);
    }

    /// <summary>The orthographic main camera every scene has.</summary>
    public static Camera MainCamera()
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        // The ripple image effect, off until a boss's screech turns it on.
        go.AddComponent<RippleEffect>().enabled = false;
        Camera camera = go.AddComponent<Camera>();
        // The pixel-perfect camera's 640 x 360 reference at 100 pixels a unit.
        camera.orthographicSize = 1.8f;
        go.AddComponent<UnityEngine.U2D.PixelPerfectCamera>();
        Prefabs.Add<PixelPerfectCameraLoader>(go);
        return camera;
    }
}
