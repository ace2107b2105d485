/*
 * Runs the tutorial as a chain of coroutines, Tutorial1 to Tutorial9, each starting the next by
 * name, so a section can be entered directly through startingSection. Sections show prompt text
 * and button graphics, then poll every waveLoopTime until their goal is met: WarpDashSuccessful
 * being called, the goal zone destroying itself, or the spawned Bloops all being destroyed.
 * Planets spawn in the background throughout. Pressing Start jumps to the Main scene, and the last
 * section loads Main itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Polling interval, in seconds, for every wait-until loop below.
    /// </summary>
    public float waveLoopTime = 0.05f;
    private int waveNumber = 1;
    private bool tutorialActive = true;
    private string nextLoopWave = "";

    /// <summary>
    /// Values 1 to 9 name a section coroutine, and 0 or less starts at Tutorial1.
    /// </summary>
    public int startingSection;
    public GameObject[] planets;
    public GameObject joystick;
    public GameObject warpDashTutorial;
    public GameObject greenZone1;
    public UbhShotCtrl shotController1;
    public GameObject lOne;
    public GameObject leftTrigger;
    public GameObject circleButtonUI;
    public GameObject squareButtonUI;
    public GameObject bloop;
    public GameObject smallEnergyPickup;
    public LevelTitleText levelTitle;
    public GameObject tutorialText;
    public AudioSource sound;

    DebrisSpawner debrisSpawner;
    bool warpDashSuccess;

    AudioSource music;
    bool isRandomWaveDone;
    bool isLooping;

    WaveServiceEasy waveServiceEasy;
    WaveServiceMedium waveServiceMedium;
    WaveServiceHard waveServiceHard;
    AlveviaController controller;

    public string[] waves;

    void Start()
    {
        debrisSpawner = GetComponent<DebrisSpawner>();
        waveServiceEasy = GetComponent<WaveServiceEasy>();
        waveServiceMedium = GetComponent<WaveServiceMedium>();
        waveServiceHard = GetComponent<WaveServiceHard>();
        
        if (startingSection > 0)
        {
            // Builds the coroutine name from the number, so 4 starts "Tutorial4" and skips the
            // earlier sections.
            StartCoroutine("Tutorial" + (startingSection).ToString());
        }
        else
        {
            StartCoroutine("Tutorial1");
        }
        controller = FindObjectOfType<AlveviaController>();
        levelTitle.SetTitleFadeWait(0);
        // The int overload of Random.Range excludes its upper bound, so the index stays below
        // planets.Length. This first planet sits at a height of 0 to 1 and is sent 2 through Init.
        GameObject planetObj = Instantiate(planets[Random.Range(0, planets.Length)], new Vector2(0, Random.Range(0f, 1)), Quaternion.identity);
        planetObj.SendMessage("Init", 2);

        StartCoroutine("SpawnNewPlanet");
    }

    /// <summary>
    /// Loops for as long as this object runs, spawning one planet every 150–225 s at a height of
    /// 2.6–2.85, with Init values cycling 3, 4, 5, 2.
    /// </summary>
    IEnumerator SpawnNewPlanet()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(150f, 225f));
            GameObject planetObj = Instantiate(planets[Random.Range(0, planets.Length)], new Vector2(0, Random.Range(2.6f, 2.85f)), Quaternion.identity);
            planetObj.SendMessage("Init", 3);
            yield return new WaitForSeconds(Random.Range(150f, 225f));
            planetObj = Instantiate(planets[Random.Range(0, planets.Length)], new Vector2(0, Random.Range(2.6f, 2.85f)), Quaternion.identity);
            planetObj.SendMessage("Init", 4);
            yield return new WaitForSeconds(Random.Range(150f, 225f));
            planetObj = Instantiate(planets[Random.Range(0, planets.Length)], new Vector2(0, Random.Range(2.6f, 2.85f)), Quaternion.identity);
            planetObj.SendMessage("Init", 5);
            yield return new WaitForSeconds(Random.Range(150f, 225f));
            planetObj = Instantiate(planets[Random.Range(0, planets.Length)], new Vector2(0, Random.Range(2.6f, 2.85f)), Quaternion.identity);
            planetObj.SendMessage("Init", 2);
        }
    }

    void Update()
    {
        if (controller.PlayerPressedStart())
        {
            // Start also pauses the ship in this frame; the level must not open paused.
            Time.timeScale = 1;
            SceneManager.LoadScene("Main");
            return;
        }
        if (Input.GetButton("Share") && tutorialActive)
        {
            tutorialActive = false;
        }
    }

    /// <summary>
    /// Sets the flag that Tutorial2 polls, letting it move on.
    /// </summary>
    public void WarpDashSuccessful()
    {
        warpDashSuccess = true;
    }

    /// <summary>
    /// Four quiet seconds, then the controller notice fades in, followed by the movement prompt
    /// with a joystick graphic for five seconds.
    /// </summary>
    IEnumerator Tutorial1()
    {
        yield return new WaitForSeconds(4);
        tutorialText.SendMessage("SetTitleText", "A controller is highly recommended while playing Super Alvevia.");
        tutorialText.SendMessage("StartFadeIn");
        yield return new WaitForSeconds(1);
        sound.Play();
        yield return new WaitForSeconds(4);
        sound.Play();
        tutorialText.SendMessage("SetTitleText", "Move using the analog stick.");
        GameObject joystickObj = Instantiate(joystick, new Vector2(0, .6f), Quaternion.identity);
        yield return new WaitForSeconds(5);
        Destroy(joystickObj);
        StartCoroutine("Tutorial2");
    }

    IEnumerator Tutorial2()
    {
        sound.Play();
        tutorialText.SendMessage("SetTitleText", "While moving, press the warp button to dodge bullets and enemies.");
        GameObject warpDashtut = Instantiate(warpDashTutorial, new Vector2(-.15f, .4f), Quaternion.identity);
        Debug.Log(warpDashSuccess);

        // There is no time limit: this waits until WarpDashSuccessful has been called, then leaves
        // the prompt up six more seconds.
        while (!warpDashSuccess)
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        yield return new WaitForSeconds(6f);
        // The warp graphic and text are cleared only after those six seconds, just before
        // Tutorial3 starts.
        Destroy(warpDashtut);
        tutorialText.SendMessage("SetTitleText", "");
        StartCoroutine("Tutorial3");
    }

    IEnumerator Tutorial3()
    {
        // Bullets start firing four seconds before the prompt, and the player is then moved to (0,
        // -1.031), the same spot Zones returns it to.
        shotController1.StartShotRoutine();
        yield return new WaitForSeconds(4);
        FindObjectOfType<Player>().transform.position = new Vector2(0f, -1.031f);
        sound.Play();
        tutorialText.SendMessage("SetTitleText", "Try to warp through the bullets and reach the goal.");
        GameObject greenZoneObj = Instantiate(greenZone1, new Vector2(-0f, 0.7f), Quaternion.identity);

        // Zones destroys the goal after the player enters and it has faded out, and Unity's
        // destroyed-object check then makes LoopWhileAlive false.
        while (LoopWhileAlive(greenZoneObj))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        shotController1.StopShotRoutine();
        Destroy(greenZoneObj);
        StartCoroutine("Tutorial4");
    }

    IEnumerator Tutorial4()
    {
        // Two Bloops must be destroyed, and each removes itself 0.6 s after its health runs out,
        // so the loop ends after both death sequences.
        GameObject[] bloops = new GameObject[2];
        bloops[0] = Instantiate(bloop, new Vector2(-.7f, .3f), Quaternion.identity);
        bloops[1] = Instantiate(bloop, new Vector2(.7f, .3f), Quaternion.identity);

        GameObject spawnedButton = Instantiate(squareButtonUI, new Vector2(0f, .4f), Quaternion.identity);

        sound.Play();
        tutorialText.SendMessage("SetTitleText", "Hold down the shoot button and destroy these enemies.");

        while (LoopWhileAliveArray(bloops))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        for (int i = 0; i < bloops.Length; i++)
        {
            Destroy(bloops[i]);
        }

        yield return new WaitForSeconds(.5f);
        Destroy(spawnedButton);

        StartCoroutine("Tutorial5");
    }

    IEnumerator Tutorial5()
    {
        // Same kill-both pattern as Tutorial4, with the circle button graphic and a charge-shot
        // prompt.
        GameObject spawnedButton = Instantiate(circleButtonUI, new Vector2(0f, .4f), Quaternion.identity);

        GameObject[] bloops = new GameObject[2];
        bloops[0] = Instantiate(bloop, new Vector2(-.7f, .3f), Quaternion.identity);
        bloops[1] = Instantiate(bloop, new Vector2(.7f, .3f), Quaternion.identity);

        sound.Play();
        tutorialText.SendMessage("SetTitleText", "Hold circle to use your chargeshot. Release when the shot is blinking.");

        while (LoopWhileAliveArray(bloops))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        for (int i = 0; i < bloops.Length; i++)
        {
            Destroy(bloops[i]);
        }

        yield return new WaitForSeconds(.5f);
        Destroy(spawnedButton);

        StartCoroutine("Tutorial6");
    }

    IEnumerator Tutorial6()
    {
        sound.Play();
        tutorialText.SendMessage("SetTitleText", "Tap the LEFT SHOULDER BUTTON to change weapons. Your energy gauge can be found in the top left corner.");
        // Shows the shoulder-button and circle graphics side by side while two Bloops placed
        // farther out must be destroyed.
        GameObject lOneObj = Instantiate(lOne, new Vector2(-.3f, .35f), Quaternion.identity);
        GameObject spawnedButton = Instantiate(circleButtonUI, new Vector2(.25f, .35f), Quaternion.identity);

        GameObject[] bloops = new GameObject[2];
        bloops[0] = Instantiate(bloop, new Vector2(-.8f, .25f), Quaternion.identity);
        bloops[1] = Instantiate(bloop, new Vector2(.8f, .25f), Quaternion.identity);

        while (LoopWhileAliveArray(bloops))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        for (int i = 0; i < bloops.Length; i++)
        {
            Destroy(bloops[i]);
        }

        yield return new WaitForSeconds(.5f);
        Destroy(lOneObj);
        Destroy(spawnedButton);

        StartCoroutine("Tutorial7");
    }

    IEnumerator Tutorial7()
    {
        sound.Play();
        tutorialText.SendMessage("SetTitleText", "Some enemies drop 'pixels' which will automatically upgrade your ship.");

        // Spawns 25 grey pickups, one every 0.2 s (5 s in all), each at a random point within 0.5
        // units of the origin, before three Bloops appear.
        for (int i = 0; i < 25; i++)
        {
            GameObject pickup = Instantiate(smallEnergyPickup, new Vector3(0, 0) + (Vector3)Random.insideUnitCircle * 0.5f, Quaternion.identity);
            pickup.GetComponentInChildren<GenericPickup>().SendMessage("SetDrop", "grey");
            yield return new WaitForSeconds(.2f);
        }

        GameObject[] bloops = new GameObject[3];
        bloops[0] = Instantiate(bloop, new Vector2(-.7f, .3f), Quaternion.identity);
        bloops[1] = Instantiate(bloop, new Vector2(.7f, .3f), Quaternion.identity);
        bloops[2] = Instantiate(bloop, new Vector2(0f, .4f), Quaternion.identity);

        while (LoopWhileAliveArray(bloops))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        for (int i = 0; i < bloops.Length; i++)
        {
            Destroy(bloops[i]);
        }

        StartCoroutine("Tutorial8");
    }

    IEnumerator Tutorial8()
    {
        sound.Play();
        // A timed section with no check: the trigger graphic shows for six seconds before the
        // tutorial moves on.
        tutorialText.SendMessage("SetTitleText", "You can hold down the LEFT TRIGGER to enter FOCUS MODE. This will slow down your ship to help you dodge incoming bullets.");
        GameObject spawnedButton = Instantiate(leftTrigger, new Vector2(0f, .35f), Quaternion.identity);

        yield return new WaitForSeconds(6);
        Destroy(spawnedButton);

        
        StartCoroutine("Tutorial9");
    }

    IEnumerator Tutorial9()
    {
        sound.Play();
        // Six seconds after "Good luck!" the Main scene loads, ending the tutorial.
        tutorialText.SendMessage("SetTitleText", "Good luck!");
        yield return new WaitForSeconds(6);
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// Returns true while any argument is still alive. Unity's object-to-bool conversion treats
    /// destroyed objects as false, and an empty argument list gives false.
    /// </summary>
    bool LoopWhileAlive(params GameObject[] args)
    {
        foreach (GameObject g in args)
        {
            if (g)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same check as LoopWhileAlive, taking an already built array such as the Bloop arrays.
    /// </summary>
    bool LoopWhileAliveArray(GameObject[] args)
    {
        foreach (GameObject g in args)
        {
            if (g)
            {
                return true;
            }
        }
        return false;
    }

}
