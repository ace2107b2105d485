// The endless scene (GuppyOption "Endless" / "Hardcore Endless" load it): EndlessMode with its wave services,
// BossManager with its warning, RandomEncounterManager, and the ship.
using UnityEngine;

public static class EndlessScene
{
    public const string Name = "Endless";

    public static void Build()
    {
        Camera camera = Scenes.MainCamera();
        MainScene.Effects(camera);
        MainScene.Pause();
        MainScene.Hud();
        MainScene.Ship();

        GameObject endlessObject = new GameObject("Endless Mode");
        Prefabs.Add<WaveServiceEasy>(endlessObject);
        Prefabs.Add<WaveServiceMedium>(endlessObject);
        Prefabs.Add<WaveServiceHard>(endlessObject);
        EndlessMode endless = Prefabs.Add<EndlessMode>(endlessObject);
        endless.startingWave = "AllWaves";
        endless.music = endlessObject.AddComponent<AudioSource>();

        BossManager bosses = Bosses(Prefabs.Child(endlessObject, "Boss Manager", Vector3.zero));
        endless.bossWarning = bosses.GetComponentInChildren<BossWarning>();

        GameObject encounters = Prefabs.Child(endlessObject, "Random Encounters", Vector3.zero);
        RandomEncounterManager encounterManager = Prefabs.Add<RandomEncounterManager>(encounters);
        encounterManager.warning = encounters.AddComponent<AudioSource>();
    }

    /// <summary>BossManager with its music and the BossWarning child (name, encounter and wave texts).</summary>
    public static BossManager Bosses(GameObject go)
    {
        BossManager bosses = Prefabs.Add<BossManager>(go);
        bosses.bossMusic = Prefabs.Child(go, "Boss Music", Vector3.zero).AddComponent<AudioSource>();
        bosses.shortShaftTransition = Prefabs.Child(go, "Boss Transition", Vector3.zero).AddComponent<AudioSource>();
        bosses.customTrack = Prefabs.Child(go, "Custom Track", Vector3.zero).AddComponent<AudioSource>();

        GameObject warningObject = Prefabs.Child(go, "Boss Warning", Vector3.zero);
        warningObject.AddComponent<AudioSource>();
        BossWarning warning = Prefabs.Add<BossWarning>(warningObject);
        warning.bossName = Prefabs.Child(warningObject, "Boss Name", new Vector3(0, 0.5f)).AddComponent<TextMesh>();
        warning.waveWarning = Prefabs.Child(warningObject, "Wave Warning", new Vector3(0, 0.3f)).AddComponent<TextMesh>();
        GameObject typed = Prefabs.Child(warningObject, "Warning Text", Vector3.zero);
        typed.AddComponent<TextMesh>();
        warning.typeToTextMesh = Prefabs.Add<TypeToTextMesh>(typed);
        warning.textMeshColorChange = Prefabs.Add<TextMeshColorChange>(typed);
        GameObject encounter = Prefabs.Child(warningObject, "Encounter Warning", new Vector3(0, -0.3f));
        encounter.AddComponent<TextMesh>();
        warning.encounterWarning = Prefabs.Add<TypeToTextMesh>(encounter);
        return bosses;
    }
}
