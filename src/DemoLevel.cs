/*
 * Runs one scripted level as a chain of coroutines. Start launches either the tutorial or, when
 * skipTutorial is set, the boss stage. Each stage spawns prefabs at fixed positions and times,
 * then polls until its tracked spawns are gone before starting the next stage by name. The order
 * is Tutorial, WaveOne through WaveFive, then SquidlyBoss, after which nothing further is started.
 * Aliveness checks go through two helpers that use Unity's object-to-bool conversion, so a
 * destroyed object counts as gone, and Update runs alongside the chain to return to the Title
 * scene on Escape at any point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The public GameObject fields are prefab references serialized by Unity and set in the Inspector;
/// each Instantiate call clones one of them, and the coroutines hold the clones in local variables
/// or arrays so they can test whether they still exist.
/// </summary>
public class DemoLevel : MonoBehaviour
{
    // Tutoral Items
    public bool skipTutorial = false;
    /// <summary>
    /// Shown by Tutorial until warpDashSuccess becomes true, then the clone is destroyed.
    /// </summary>
    public GameObject warpDashTutorial;
    public GameObject l1r1UI;
    public GameObject circleButtonUI;
    public GameObject squareButtonUI;
    public GameObject yellowEye;

    // Actual levels
    public float waveLoopTime = 0.05f; // how often to scan for objects being null
    /// <summary>
    /// Receives a StartTitleText message at the start of WaveOne; SendMessage with its default
    /// options expects some component on this object to have that method.
    /// </summary>
    public GameObject levelTitle;
    public GameObject cyclopsRight;
    public GameObject cyclopsLeft;
    public GameObject caterpillarRight;
    public GameObject caterpillarLeft;
    public GameObject ghost;
    public GameObject ghostWithEyes;
    public GameObject spider;
    public GameObject squid;
    /// <summary>
    /// Spawned first in SquidlyBoss; the boss prefab below is only cloned once this pickup's clone
    /// is destroyed.
    /// </summary>
    public GameObject energyPickup;
    public GameObject squidBoss;

    /// <summary>
    /// Set only by WarpDashSuccessful and never cleared; Tutorial polls it to leave the warp-dash
    /// step.
    /// </summary>
    private bool warpDashSuccess = false;
    private AudioSource[] sounds;

    void Start() {
        sounds = GetComponents<AudioSource>();
        // Skipping jumps straight to SquidlyBoss, so waves one to five are bypassed as well as the
        // tutorial.
        if (skipTutorial) { // for debugging reasons we want to skip the tutorial and just start playing
            // Stages are started by name so each one can launch the next the same way; only one
            // stage runs at a time because each starts its successor as its last step.
            StartCoroutine("SquidlyBoss");
        } else {
            StartCoroutine("Tutorial");
        }
    }

    void Update() {
        if (Input.GetKey("escape")) {
            // Time.timeScale is global and survives scene loads, so it is set back to normal speed
            // before the title scene is loaded.
            Time.timeScale = 1;
            SceneManager.LoadScene("Title");
        }
    }

    IEnumerator Tutorial() {
        yield return new WaitForSeconds(4f); // allow the level to fade in.

        // Warp Dash Tutorial
        GameObject warpDashtut = Instantiate(warpDashTutorial, new Vector2(0, 0.6f), Quaternion.identity);
        // Polled every waveLoopTime seconds, which is 20 checks a second at the default 0.05,
        // rather than every frame.
        while (warpDashSuccess == false) { // WarpDashSuccessful() toggles this variable
            yield return new WaitForSeconds(waveLoopTime);
        }
        Destroy(warpDashtut);

        yield return new WaitForSeconds(0.5f);

        // Square Tutorial
        GameObject spawnedEye = Instantiate(yellowEye, new Vector2(0, 0f), Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        GameObject spawnedButton = Instantiate(squareButtonUI, new Vector2(0, 0.6f), Quaternion.identity);
        while (LoopWhileAlive(spawnedEye)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        Destroy(spawnedButton);

        yield return new WaitForSeconds(1f);

        // Left/Right Dash Tutorial
        GameObject l1r1Button = Instantiate(l1r1UI, new Vector2(-1.8f, 0.8f), Quaternion.identity);
        spawnedButton = Instantiate(circleButtonUI, new Vector2(0, 0.6f), Quaternion.identity);
        // The three eyes spawn 0.1 s apart, and the step ends only when all three are gone,
        // because LoopWhileAliveArray returns true while any one remains.
        GameObject[] spawnedEyes = new GameObject[3];
        spawnedEyes[0] = Instantiate(yellowEye, new Vector2(-0.6f, 0.3f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        spawnedEyes[1] = Instantiate(yellowEye, new Vector2(0f, 0f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        spawnedEyes[2] = Instantiate(yellowEye, new Vector2(0.6f, 0.3f), Quaternion.identity);
        while (LoopWhileAliveArray(spawnedEyes)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        Destroy(l1r1Button);
        Destroy(spawnedButton);
        // Needs a Player in the scene: if FindObjectOfType finds none it returns null, the call
        // throws, and this coroutine stops before WaveOne is started.
        FindObjectOfType<Player>().RefreshPlayer();

        // Started just before this coroutine ends, so WaveOne carries on as its own coroutine.
        StartCoroutine("WaveOne");
    }

    public void WarpDashSuccessful() {
        warpDashSuccess = true;
    }

    /// <summary>
    /// Four groups, each waiting for the previous one to be cleared: 3 cyclops, then 5, then 8,
    /// then 3 squids together with 10 cyclops.
    /// </summary>
    IEnumerator WaveOne() {
        yield return new WaitForSeconds(0.5f);
        levelTitle.SendMessage("StartTitleText");

        GameObject[] cyclopsOne = new GameObject[3];
        cyclopsOne[0] = Instantiate(cyclopsRight, new Vector2(-0.3f, 0.3f), Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
        cyclopsOne[1] = Instantiate(cyclopsRight, new Vector2(0, 0.4f), Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
        cyclopsOne[2] = Instantiate(cyclopsRight, new Vector2(0.3f, 0.3f), Quaternion.identity);
        while (LoopWhileAliveArray(cyclopsOne)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        GameObject[] cyclopsTwo = new GameObject[5];
        cyclopsTwo[0] = Instantiate(cyclopsLeft, new Vector2(-0.3f, 0.3f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsTwo[1] = Instantiate(cyclopsRight, new Vector2(-0.3f, 0.2f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsTwo[2] = Instantiate(cyclopsLeft, new Vector2(0, 0.4f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsTwo[3] = Instantiate(cyclopsRight, new Vector2(0.3f, 0.1f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsTwo[4] = Instantiate(cyclopsLeft, new Vector2(0.3f, 0), Quaternion.identity);
        while (LoopWhileAliveArray(cyclopsTwo)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        GameObject[] cyclopsThree = new GameObject[8];
        cyclopsThree[0] = Instantiate(cyclopsLeft, new Vector2(-0.3f, 0.6f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsThree[1] = Instantiate(cyclopsLeft, new Vector2(0, 0.7f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsThree[2] = Instantiate(cyclopsLeft, new Vector2(0.3f, 0.6f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsThree[3] = Instantiate(cyclopsRight, new Vector2(0.6f, 0.3f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsThree[4] = Instantiate(cyclopsRight, new Vector2(0, 0.4f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsThree[5] = Instantiate(cyclopsRight, new Vector2(-0.6f, 0.3f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsThree[6] = Instantiate(cyclopsLeft, new Vector2(0.4f, 0), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsThree[7] = Instantiate(cyclopsLeft, new Vector2(-0.4f, -0f), Quaternion.identity);
        while (LoopWhileAliveArray(cyclopsThree)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        // The two outer squids appear together, the middle one a second later, and the cyclops
        // block two seconds after that.
        GameObject[] squids = new GameObject[3];
        squids[0] = Instantiate(squid, new Vector2(-1.4f, 1.5f), Quaternion.identity);
        squids[1] = Instantiate(squid, new Vector2(1.4f, 1.5f), Quaternion.identity);
        yield return new WaitForSeconds(1f);
        squids[2] = Instantiate(squid, new Vector2(0, 1.5f), Quaternion.identity);
        yield return new WaitForSeconds(2f);
        GameObject[] cyclopsFour = new GameObject[10];
        cyclopsFour[0] = Instantiate(cyclopsRight, new Vector2(-1f, 0.8f), Quaternion.identity);
        cyclopsFour[1] = Instantiate(cyclopsLeft, new Vector2(1f, 0.8f), Quaternion.identity);
        cyclopsFour[2] = Instantiate(cyclopsRight, new Vector2(-1f, 0.2f), Quaternion.identity);
        cyclopsFour[3] = Instantiate(cyclopsLeft, new Vector2(1f, 0.2f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsFour[4] = Instantiate(cyclopsRight, new Vector2(-1.2f, 0.6f), Quaternion.identity);
        cyclopsFour[5] = Instantiate(cyclopsLeft, new Vector2(1.2f, 0.6f), Quaternion.identity);
        cyclopsFour[6] = Instantiate(cyclopsRight, new Vector2(-1.2f, 0f), Quaternion.identity);
        cyclopsFour[7] = Instantiate(cyclopsLeft, new Vector2(1.2f, 0f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsFour[8] = Instantiate(cyclopsRight, new Vector2(-1.4f, 0.4f), Quaternion.identity);
        cyclopsFour[9] = Instantiate(cyclopsLeft, new Vector2(1.4f, 0.4f), Quaternion.identity);
        // The || short-circuits, so the cyclops array is only scanned once every squid is gone;
        // the loop exits only when neither array holds a live object.
        while (LoopWhileAliveArray(squids) || LoopWhileAliveArray(cyclopsFour)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        StartCoroutine("WaveTwo");
    }

    IEnumerator WaveTwo() {
        yield return new WaitForSeconds(1f);
        // caterpillar small
        GameObject caterpillarZero = Instantiate(caterpillarRight, new Vector2(2.6f, Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        while (LoopWhileAlive(caterpillarZero)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        // caterpillar medium
        GameObject[] caterpillarOne = new GameObject[2];
        // The second caterpillar follows 3 s later whether or not the first one is still alive.
        caterpillarOne[0] = Instantiate(caterpillarLeft, new Vector2(-2.85f, Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        yield return new WaitForSeconds(3f);
        caterpillarOne[1] = Instantiate(caterpillarRight, new Vector2(2.6f, Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        while (LoopWhileAliveArray(caterpillarOne)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        // caterpillar large
        GameObject[] caterpillarTwo = new GameObject[3];
        caterpillarTwo[0] = Instantiate(caterpillarLeft, new Vector2(-2.85f, Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        yield return new WaitForSeconds(4f);
        caterpillarTwo[1] = Instantiate(caterpillarRight, new Vector2(2.6f, Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        yield return new WaitForSeconds(4f);
        caterpillarTwo[2] = Instantiate(caterpillarLeft, new Vector2(-2.85f, Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        // This extra 4 s wait means the step cannot end sooner than 12 s after the first
        // caterpillar spawns, even if all three are destroyed earlier.
        yield return new WaitForSeconds(4f);
        while (LoopWhileAliveArray(caterpillarTwo)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        StartCoroutine("WaveThree");
    }

    IEnumerator WaveThree() {
        yield return new WaitForSeconds(1f);
        // caterpillar medium + cyclops
        GameObject[] cyclopsOne = new GameObject[5];
        GameObject[] caterpillarOne = new GameObject[2];
        caterpillarOne[0] = Instantiate(caterpillarLeft, new Vector2(-2.85f, 0.55f), Quaternion.identity);
        caterpillarOne[1] = Instantiate(caterpillarRight, new Vector2(2.6f, 0.2f), Quaternion.identity);
        cyclopsOne[0] = Instantiate(cyclopsLeft, new Vector2(-0.3f, 0.3f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsOne[1] = Instantiate(cyclopsRight, new Vector2(-0.3f, 0f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsOne[2] = Instantiate(cyclopsLeft, new Vector2(0, 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsOne[3] = Instantiate(cyclopsRight, new Vector2(0.3f, 0), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        cyclopsOne[4] = Instantiate(cyclopsLeft, new Vector2(0.3f, 0.3f), Quaternion.identity);
        // squids
        GameObject[] squids = new GameObject[3];
        squids[0] = Instantiate(squid, new Vector2(-1.4f, 1.5f), Quaternion.identity);
        squids[1] = Instantiate(squid, new Vector2(1.4f, 1.5f), Quaternion.identity);
        yield return new WaitForSeconds(1f);
        squids[2] = Instantiate(squid, new Vector2(0, 1.5f), Quaternion.identity);
        while (LoopWhileAliveArray(cyclopsOne) || LoopWhileAliveArray(caterpillarOne)) { // hard coded this check because there is no wave moves on until all spawned objects are gone
            yield return new WaitForSeconds(waveLoopTime);
        }

        // A lone ghost closes the wave; WaveFour starts only after it is destroyed.
        GameObject ghostObj = Instantiate(ghostWithEyes, new Vector2(0, 0.5f), Quaternion.identity);
        while (LoopWhileAlive(ghostObj)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        StartCoroutine("WaveFour");
    }

    IEnumerator WaveFour() {
        yield return new WaitForSeconds(1f);
        // spider for a bit
        GameObject spiderObj = Instantiate(spider, new Vector2(0, 0.5f), Quaternion.identity);
        while (LoopWhileAlive(spiderObj)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        // spiders, ghost with eyes and ghost
        GameObject[] spiders = new GameObject[2];
        spiders[0] = Instantiate(spider, new Vector2(1, 0.5f), Quaternion.identity);
        spiders[1] = Instantiate(spider, new Vector2(-1, 0.5f), Quaternion.identity);
        while (LoopWhileAliveArray(spiders)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        // Pause after both spiders are cleared and before the ghosts appear.
        yield return new WaitForSeconds(1.5f);

        GameObject[] ghosts = new GameObject[3];
        ghosts[0] = Instantiate(ghost, new Vector2(0.6f, 0.5f), Quaternion.identity);
        ghosts[1] = Instantiate(ghost, new Vector2(-0.6f, 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        ghosts[2] = Instantiate(ghostWithEyes, new Vector2(-0f, 0.75f), Quaternion.identity);
        // Fixed 7.5 s delay: the cyclops arrive on a timer whether or not the ghosts are cleared.
        yield return new WaitForSeconds(7.5f);

        GameObject[] cyclops = new GameObject[10];
        cyclops[0] = Instantiate(cyclopsRight, new Vector2(-1.2f, 0.9f), Quaternion.identity);
        cyclops[1] = Instantiate(cyclopsLeft, new Vector2(1.2f, 0.9f), Quaternion.identity);
        yield return new WaitForSeconds(0.4f);
        cyclops[2] = Instantiate(cyclopsRight, new Vector2(-1.2f, 0.75f), Quaternion.identity);
        cyclops[3] = Instantiate(cyclopsLeft, new Vector2(1.2f, 0.75f), Quaternion.identity);
        yield return new WaitForSeconds(0.4f);
        cyclops[4] = Instantiate(cyclopsRight, new Vector2(-1.2f, 0.5f), Quaternion.identity);
        cyclops[5] = Instantiate(cyclopsLeft, new Vector2(1.2f, 0.5f), Quaternion.identity);
        // The 8 s gap splits the ten cyclops into a first six, spawned in pairs 0.4 s apart, and a
        // last four.
        yield return new WaitForSeconds(8f);
        cyclops[6] = Instantiate(cyclopsRight, new Vector2(-1.2f, 0.35f), Quaternion.identity);
        cyclops[7] = Instantiate(cyclopsLeft, new Vector2(1.2f, 0.35f), Quaternion.identity);
        yield return new WaitForSeconds(0.4f);
        cyclops[8] = Instantiate(cyclopsRight, new Vector2(-1.2f, 0.2f), Quaternion.identity);
        cyclops[9] = Instantiate(cyclopsLeft, new Vector2(1.2f, 0.2f), Quaternion.identity);
        // The four squids are outside the final wait condition, which checks only ghosts and
        // cyclops, so WaveFive can start while some of them remain.
        GameObject[] squids = new GameObject[4];
        squids[0] = Instantiate(squid, new Vector2(-1.4f, 1.5f), Quaternion.identity);
        squids[1] = Instantiate(squid, new Vector2(1.4f, 1.5f), Quaternion.identity);
        squids[2] = Instantiate(squid, new Vector2(0, 1.5f), Quaternion.identity);
        yield return new WaitForSeconds(3f);
        squids[3] = Instantiate(squid, new Vector2(0, 1.5f), Quaternion.identity);
        while (LoopWhileAliveArray(ghosts) || LoopWhileAliveArray(cyclops)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        StartCoroutine("WaveFive");
    }

    /// <summary>
    /// Starts spawning at once, with no lead-in delay, unlike the earlier waves.
    /// </summary>
    IEnumerator WaveFive() {
        GameObject[] squids = new GameObject[10];
        squids[0] = Instantiate(squid, new Vector2(0, 1.4f), Quaternion.identity);
        squids[1] = Instantiate(squid, new Vector2(0.5f, 1.6f), Quaternion.identity);
        squids[2] = Instantiate(squid, new Vector2(-0.5f, 1.6f), Quaternion.identity);
        yield return new WaitForSeconds(2f);
        squids[3] = Instantiate(squid, new Vector2(-0.9f, 1.4f), Quaternion.identity);
        squids[4] = Instantiate(squid, new Vector2(0.9f, 1.4f), Quaternion.identity);
        squids[5] = Instantiate(squid, new Vector2(0, 1.6f), Quaternion.identity);
        yield return new WaitForSeconds(8f);
        squids[6] = Instantiate(squid, new Vector2(1.3f, 1.4f), Quaternion.identity);
        squids[7] = Instantiate(squid, new Vector2(-1.3f, 1.4f), Quaternion.identity);
        yield return new WaitForSeconds(2f);
        squids[8] = Instantiate(squid, new Vector2(0.5f, 1.6f), Quaternion.identity);
        squids[9] = Instantiate(squid, new Vector2(-0.5f, 1.6f), Quaternion.identity);
        yield return new WaitForSeconds(2f);
        GameObject spiderObj = Instantiate(spider, new Vector2(0, 1f), Quaternion.identity);
        // Ten squids arrive over 12 s and the spider 2 s after the last pair; any live squid or
        // the spider keeps this first half running.
        while (LoopWhileAliveArray(squids) || LoopWhileAlive(spiderObj)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        GameObject[] squidsTwo = new GameObject[6];
        squidsTwo[0] = Instantiate(squid, new Vector2(0, 1.4f), Quaternion.identity);
        squidsTwo[1] = Instantiate(squid, new Vector2(0.5f, 1.6f), Quaternion.identity);
        squidsTwo[2] = Instantiate(squid, new Vector2(-0.5f, 1.6f), Quaternion.identity);
        yield return new WaitForSeconds(2f);
        squidsTwo[3] = Instantiate(squid, new Vector2(-0.9f, 1.4f), Quaternion.identity);
        squidsTwo[4] = Instantiate(squid, new Vector2(0.9f, 1.4f), Quaternion.identity);
        squidsTwo[5] = Instantiate(squid, new Vector2(0, 1.6f), Quaternion.identity);
        yield return new WaitForSeconds(4f);
        GameObject[] spiderObjs = new GameObject[2];
        spiderObjs[0] = Instantiate(spider, new Vector2(0.5f, 1f), Quaternion.identity);
        spiderObjs[1] = Instantiate(spider, new Vector2(-0.5f, 1f), Quaternion.identity);
        // LoopWhileAlive takes params GameObject[], so passing the spiderObjs array behaves the
        // same as LoopWhileAliveArray.
        while (LoopWhileAliveArray(squidsTwo) || LoopWhileAlive(spiderObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        StartCoroutine("SquidlyBoss");
    }

    /// <summary>
    /// Final stage: polls every 0.5 s rather than waveLoopTime, first for the energy pickup's clone
    /// and then for the boss; nothing is started afterwards, so the coroutine chain ends when the
    /// boss is gone.
    /// </summary>
    IEnumerator SquidlyBoss() {
        GameObject energyObj = Instantiate(energyPickup, new Vector3(0, 0.2f, 0), Quaternion.identity);
        while (LoopWhileAlive(energyObj)) {
            yield return new WaitForSeconds(0.5f);
        }

        GameObject bossObj = Instantiate(squidBoss, new Vector3(0, 1.8f, 0), Quaternion.identity);
        while (LoopWhileAlive(bossObj)) {
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Returns true as soon as one argument is still alive. Unity's bool conversion of a GameObject
    /// is false for null and for an object already destroyed, so destroyed spawns count as gone.
    /// With no arguments, or only null ones, it returns false and the caller's wait loop ends at
    /// once.
    /// </summary>
    bool LoopWhileAlive(params GameObject[] args) {
        foreach (GameObject obj in args) {
            if (obj) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same test as LoopWhileAlive but takes the array without params; empty slots count as gone,
    /// so an array holding no live object ends the caller's wait loop.
    /// </summary>
    bool LoopWhileAliveArray(GameObject[] args) {
        foreach (GameObject obj in args) {
            if (obj) {
                return true;
            }
        }
        return false;
    }
}
