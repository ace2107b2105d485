// Stand-in for Steamworks.NET's SteamManager sample script: one kept-alive object that signs in to Steam (SteamAPI.Init) and runs its callbacks each frame.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager s_instance;
    private bool m_bInitialized;

    // Made on first use when no SteamManager is in the scene, as the sample script does.
    private static SteamManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<SteamManager>();
            }
            if (s_instance == null)
            {
                s_instance = new GameObject("SteamManager").AddComponent<SteamManager>();
            }
            return s_instance;
        }
    }

    public static bool Initialized => Instance.m_bInitialized;

    private void Awake()
    {
        if (s_instance != null && s_instance != this)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        m_bInitialized = SteamAPI.Init();
    }

    private void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    private void Update()
    {
        if (m_bInitialized)
        {
            SteamAPI.RunCallbacks();
        }
    }
}
