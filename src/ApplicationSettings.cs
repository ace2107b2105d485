/*
 * Holds menu settings that persist across scenes. On Start it loads the current fullscreen state
 * and saved PlayerPrefs values into the option widgets, then keeps its object alive through scene
 * loads. Static flags for the demo build and for hardcore endless mode are set by menu callbacks
 * here and read by other code; EndlessMode reads the hardcore flag in its Start, so the mode must
 * be chosen before that scene starts. The other public methods are small handlers that set the
 * screen mode, write arcade-stick preference ints, reset bindings and play menu sounds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ApplicationSettings : MonoBehaviour
{
    public GuppyChild fullscreen;
    public GuppyChild hitboxMode;
    public GuppyChild arcadeStickMode;
    public bool runInBackground = true;

    public AudioSource guppySelect;
    public AudioSource guppyMove;
    public AudioSource guppyBack;
    
    /// <summary>
    /// Static, so the value outlives this component and any scene change; only SetDemoBuild writes
    /// it, and nothing here sets it back to false.
    /// </summary>
    private static bool demoBuild = false;
    private static bool hardcoreEndlessMode = false;
    // Start is called before the first frame update
    void Start()
    {
        DefaultOptions();
        DontDestroyOnLoad(gameObject);
    }

    void DefaultOptions()
    {
        Application.runInBackground = runInBackground;

        // Each widget reference is optional; a missing one just skips its default.
        if (fullscreen) //if it's not null
        {
            fullscreen.SetDefaultToggle(Screen.fullScreen);
        }

        if (hitboxMode)
        {
            int index = 0;

            // With no saved key, index stays 0, so the first choice is selected.
            if (PlayerPrefs.HasKey(hitboxMode.playerPrefsName))
            {
                index = PlayerPrefs.GetInt(hitboxMode.playerPrefsName);
            }

            hitboxMode.SetDefaultSelect(index);
        }

        if (arcadeStickMode)
        {
            int index = 0;

            if (PlayerPrefs.HasKey(arcadeStickMode.playerPrefsName))
            {
                index = PlayerPrefs.GetInt(arcadeStickMode.playerPrefsName);
            }

            // The stored int is read as a flag: only 1 means on, and 0 or any other value means
            // off, matching the 1 and 0 written by SetArcadeStickMode and UnselectArcadeStickMode.
            arcadeStickMode.SetDefaultToggle(index == 1);
        }
    }
    public static void SetDemoBuild()
    {
        demoBuild = true;
    }

    public static bool GetDemoBuild()
    {
        return demoBuild;
    }

    public static bool GetHardcoreEndlessMode()
    {
        return hardcoreEndlessMode;
    }

    public void SetFullScreen()
    {
        Screen.fullScreen = true;
    }

    public void SetWindowed()
    {
        Screen.fullScreen = false;
    }

    public void SetArcadeStickMode(string playerPrefsName)
    {
        PlayerPrefs.SetInt(playerPrefsName, 1);
    }
    
    public void UnselectArcadeStickMode(string playerPrefsName)
    {
        PlayerPrefs.SetInt(playerPrefsName, 0);
    }

    public void ResetAllBindings()
    {
        // Takes the first Title in the scene and resets the AlveviaController on the same object,
        // so both must exist when this runs.
        FindObjectOfType<Title>().GetComponent<AlveviaController>().ResetToDefault();
    }

    public void PlayGuppySelect()
    {
        guppySelect.Play();
    }

    public void PlayGuppyMove()
    {
        guppyMove.Play();
    }

    public void PlayGuppyBack()
    {
        guppyBack.Play();
    }

    public void StartEndlessMode()
    {
        Debug.Log("REGULAR ENDLESS MODE SELECTED");
        hardcoreEndlessMode = false;
    }
    
    public void StartHardcoreEndlessMode()
    {
        Debug.Log("HARDCORE ENDLESS MODE SELECTED");
        hardcoreEndlessMode = true;
    }
}
