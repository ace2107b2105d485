/*
 * Runs enemy waves in a random order without repeats. StartRandomNextWave pops a level number from
 * a shuffled stack, refilling the stack when it is empty, and starts the coroutine whose name is
 * "Easy" plus that number through Unity's string-based StartCoroutine. Each EasyN coroutine
 * instantiates cyclops and caterpillar prefabs at fixed or random positions, with timed pauses
 * between groups, then polls every waveLoopTime seconds until none of its spawned objects still
 * exists. HandleEndOfWave then sets isDone and increments layersCompleted. Callers read these
 * through the getters and clear them with ResetWaveStatus before the next wave. With isTesting
 * set, Start also launches the wave named by testWave after two seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Waves are found by method name at run time, so renaming any EasyN coroutine breaks its selection
/// without a compile error.
/// </summary>
public class EasyYellowWavesService : MonoBehaviour {

    /// <summary>
    /// When true, Start schedules the single wave named by testWave, so it can be run outside the
    /// shuffled sequence.
    /// </summary>
    public bool isTesting;

    /// <summary>
    /// Appended to "Easy" to form a coroutine name, so it must be a number from 1 to 24 written as
    /// text. For example, "7" starts Easy7.
    /// </summary>
    public String testWave = "";

    /// <summary>
    /// Every number from 1 to maxLevels is eventually started as "Easy" plus that number, so this
    /// must lie between 1 and 24 to match the coroutines defined here.
    /// </summary>
    public int maxLevels;

    /// <summary>
    /// Level numbers still unused in the current round. One is popped per wave, so no level repeats
    /// until all of 1..maxLevels have been played.
    /// </summary>
    private Stack<int> levelsStack;

    private int currentLevel = 1;

    /// <summary>
    /// Prefab templates passed to Instantiate. Waves spawn copies of them and never reassign these
    /// references.
    /// </summary>
    public GameObject cyclopsLeft;

    public GameObject cyclopsRight;

    public GameObject caterpillarLeftSmall;

    public GameObject caterpillarRightSmall;

    public GameObject caterpillarLeftMed;

    public GameObject caterpillarRightMed;

    /// <summary>
    /// Set only by HandleEndOfWave and cleared only by ResetWaveStatus, so once a wave finishes it
    /// stays true until the caller resets it.
    /// </summary>
    private bool isDone;

    /// <summary>
    /// Counts waves finished since the last ResetWaveStatus. Two waves running at the same time
    /// would each add one.
    /// </summary>
    private int layersCompleted;

    /// <summary>
    /// Seconds between alive checks in every wave's wait loop. A wave's end is noticed up to this
    /// long after its last enemy disappears.
    /// </summary>
    private float waveLoopTime = .25f;

    void Start() {
        // TestWave never reads levelsStack, so starting it before the stack is created does no
        // harm.
        if (isTesting) {
            StartCoroutine("TestWave");
        }

        // The stack exists only from here on, so StartRandomNextWave must not be called before
        // this Start has run.
        levelsStack = new Stack<int>();
    }

    private IEnumerator TestWave() {
        // Two-second delay before the test wave starts. For example, testWave "3" starts Easy3.
        yield return new WaitForSeconds(2f);
        StartCoroutine("Easy" + testWave);
    }

    public bool GetIsDone() {
        return isDone;
    }

    public int GetLayersCompleted() {
        return layersCompleted;
    }

    /// <summary>
    /// Call this between waves. Otherwise isDone still holds true from the previous wave, and
    /// anything polling GetIsDone sees the new wave as finished at once.
    /// </summary>
    public void ResetWaveStatus() {
        isDone = false;
        layersCompleted = 0;
    }

    /// <summary>
    /// The wave coroutine runs on this component, so deactivating or destroying its GameObject
    /// stops the wave before HandleEndOfWave is reached.
    /// </summary>
    public void StartRandomNextWave() {
        string nextLevel = GetNextLevel();
        Debug.Log(nextLevel);
        StartCoroutine("Easy" + nextLevel);
    }

    /// <summary>
    /// Refills only when the stack is empty, then pops. With maxLevels 3, three calls return 1, 2
    /// and 3 in shuffled order, and the fourth call refills and begins a new round. If maxLevels is
    /// below 1, the refill leaves the stack empty and Pop throws InvalidOperationException.
    /// </summary>
    string GetNextLevel() {
        currentLevel += 1;

        if (levelsStack.Count == 0) {
            ResetLevelsStack();
        }

        return levelsStack.Pop().ToString();
    }

    /// <summary>
    /// Builds the list 1..maxLevels, reorders it with Shuffle and pushes each value. Because a
    /// stack pops last-in first-out, waves come out in the reverse of the sequence Shuffle returns.
    /// </summary>
    private void ResetLevelsStack() {
        Debug.Log("Resetting Stack...");
        
        levelsStack.Clear();

        List<int> initialLevelsList = new List<int> {};

        for (int level = 1; level <= maxLevels; level++) {
            initialLevelsList.Add(level);
        }

        // Take(maxLevels) yields at most maxLevels items from the reordered sequence.
        var levels = initialLevelsList.Shuffle().Take(maxLevels);

        foreach (int level in levels) {
            levelsStack.Push(level);
        }
    }

    /// <summary>
    /// Shared ending of every wave coroutine. It runs only after that wave's wait loop finds no
    /// living object.
    /// </summary>
    private void HandleEndOfWave() {
        isDone = true;
        layersCompleted += 1;
    }

    /// <summary>
    /// Returns true as soon as any argument still exists. The if test uses UnityEngine.Object's
    /// bool conversion, which is false for null and for destroyed objects, so a killed enemy counts
    /// as gone even though its reference remains. An empty argument list returns false.
    /// </summary>
    private bool LoopWhileAlive(params GameObject[] args) {
        foreach (var waveObj in args) {
            if(waveObj) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same check over a fixed-size array. Slots that were never filled are null and count as not
    /// alive, so only assigned objects keep the wave running.
    /// </summary>
    private bool LoopWhileAliveArray(GameObject[] args) {
        foreach (var waveObj in args) {
            if(waveObj) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same check over a list. Each wave adds to its list only after Instantiate returns, so the
    /// list holds exactly the spawned objects.
    /// </summary>
    private bool LoopWhileAliveList(List<GameObject> args) {
        foreach (var waveObj in args) {
            if(waveObj) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Three mirrored cyclops pairs, spawned at 0 s, 1 s and 2 s. The six array slots match the six
    /// Instantiate calls.
    /// </summary>
    private IEnumerator Easy1()
    {
        GameObject[] waveObjs = new GameObject[6];

        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1f, 0.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1f, 0.5f), Quaternion.identity);

        yield return new WaitForSeconds(1f);

        waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-1.6f, 0.2f), Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsRight, new Vector2(1.6f, 0.2f), Quaternion.identity);

        yield return new WaitForSeconds(1f);

        waveObjs[4] = Instantiate(cyclopsLeft, new Vector2(-.9f, 0.5f), Quaternion.identity);
        waveObjs[5] = Instantiate(cyclopsRight, new Vector2(.9f, 0.5f), Quaternion.identity);

        // Polling starts only after the last pair spawns, so the wave cannot end while spawns are
        // still pending.
        while (LoopWhileAliveArray(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        
        // All cyclops are dead.
        HandleEndOfWave();
    }

    /// <summary>
    /// Two mirrored cyclops pairs one second apart. One second later, a single medium caterpillar
    /// enters from the right at x 2.6.
    /// </summary>
    private IEnumerator Easy2()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(-1f, 0.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(1f, 0.5f), Quaternion.identity));

        yield return new WaitForSeconds(1f);

        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(-.9f, 0.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(.9f, 0.5f), Quaternion.identity));

        yield return new WaitForSeconds(1f);

        // Float Random.Range can return either bound, so the height is anywhere from -0.25 to 0.8
        // inclusive.
        waveObjs.Add(Instantiate(caterpillarRightMed, new Vector2(2.6f, Random.Range(-.25f, .8f)), Quaternion.identity));
        
        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        
        HandleEndOfWave();
    }

    /// <summary>
    /// Same cyclops pattern as Easy2, but the medium caterpillar comes from the left at x -2.85.
    /// </summary>
    private IEnumerator Easy3()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(-1f, 0.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(1f, 0.5f), Quaternion.identity));

        yield return new WaitForSeconds(1f);

        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(-.9f, 0.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(.9f, 0.5f), Quaternion.identity));

        yield return new WaitForSeconds(1f);

        waveObjs.Add(Instantiate(caterpillarLeftMed, new Vector2(-2.85f, Random.Range(-.25f, .8f)), Quaternion.identity));
        
        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        
        HandleEndOfWave();
    }

    /// <summary>
    /// All six enemies spawn in the same frame. Two left cyclops sit at x -1.2 and -1.4 and two
    /// right cyclops at x 1.2 and 1.4, all at random heights from 0.25 to 1, plus one small
    /// caterpillar from each edge.
    /// </summary>
    private IEnumerator Easy4()
    {
        GameObject[] waveObjs = new GameObject[6];

        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1.2f, Random.Range(.25f, 1f)), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsLeft, new Vector2(-1.4f, Random.Range(.25f, 1f)), Quaternion.identity);
        
        waveObjs[2] = Instantiate(caterpillarLeftSmall, new Vector2(-2.85f, Random.Range(-.25f, .8f)), Quaternion.identity);
        waveObjs[3] = Instantiate(caterpillarRightSmall, new Vector2(2.6f, Random.Range(-.25f, .8f)), Quaternion.identity);

        waveObjs[4] = Instantiate(cyclopsRight, new Vector2(1.2f, Random.Range(.25f, 1f)), Quaternion.identity);
        waveObjs[5] = Instantiate(cyclopsRight, new Vector2(1.4f, Random.Range(.25f, 1f)), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Two cyclops pairs one second apart, then two small right caterpillars 0.2 s apart. The last
    /// spawn therefore comes about 2.2 s after the start.
    /// </summary>
    private IEnumerator Easy5()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(-1f, 0.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(1f, 0.5f), Quaternion.identity));

        yield return new WaitForSeconds(1f);

        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(-.9f, 0.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(.9f, 0.5f), Quaternion.identity));

        yield return new WaitForSeconds(1f);

        waveObjs.Add(Instantiate(caterpillarRightSmall,new Vector2(2.6f, Random.Range(-.25f, .8f)), Quaternion.identity));
        yield return new WaitForSeconds(.2f);
        waveObjs.Add(Instantiate(caterpillarRightSmall, new Vector2(2.6f, Random.Range(-.25f, .8f)), Quaternion.identity));

        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        
        HandleEndOfWave();
    }

    /// <summary>
    /// Mirror of Easy5, with both small caterpillars entering from the left edge.
    /// </summary>
    private IEnumerator Easy6()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(-1f, 0.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(1f, 0.5f), Quaternion.identity));

        yield return new WaitForSeconds(1f);

        waveObjs.Add(Instantiate(cyclopsLeft ,new Vector2(-.9f, 0.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(.9f, 0.5f), Quaternion.identity));

        yield return new WaitForSeconds(1f);

        waveObjs.Add(Instantiate(caterpillarLeftSmall, new Vector2(-2.85f, Random.Range(-.25f, .8f)), Quaternion.identity));
        yield return new WaitForSeconds(.2f);
        waveObjs.Add(Instantiate(caterpillarLeftSmall, new Vector2(-2.85f, Random.Range(-.25f, .8f)), Quaternion.identity));

        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        
        HandleEndOfWave();
    }

    /// <summary>
    /// Four small caterpillars from the left edge, 0.2 s apart, so the fourth appears 0.6 s after
    /// the first.
    /// </summary>
    private IEnumerator Easy7()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(caterpillarLeftSmall, new Vector2(-2.85f, Random.Range(-.25f, .8f)), Quaternion.identity));
        yield return new WaitForSeconds(.2f);
        waveObjs.Add(Instantiate(caterpillarLeftSmall, new Vector2(-2.85f, Random.Range(-.25f, .8f)), Quaternion.identity));
        yield return new WaitForSeconds(.2f);
        waveObjs.Add(Instantiate(caterpillarLeftSmall, new Vector2(-2.85f, Random.Range(-.25f, .8f)), Quaternion.identity));
        yield return new WaitForSeconds(.2f);
        waveObjs.Add(Instantiate(caterpillarLeftSmall, new Vector2(-2.85f, Random.Range(-.25f, .8f)), Quaternion.identity));

        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        
        HandleEndOfWave();
    }

    /// <summary>
    /// One medium caterpillar from each edge in the same frame, held in a two-slot array.
    /// </summary>
    private IEnumerator Easy8()
    {
        GameObject[] waveObjs = new GameObject[2];

        waveObjs[0] = Instantiate(caterpillarLeftMed, new Vector2(-2.85f, Random.Range(-.25f, .8f)), Quaternion.identity);
        waveObjs[1] = Instantiate(caterpillarRightMed, new Vector2(2.6f, Random.Range(-.25f, .8f)), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Four small caterpillars from the right edge at x 2.6, 0.2 s apart.
    /// </summary>
    private IEnumerator Easy9()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(caterpillarRightSmall, new Vector2(2.6f, Random.Range(-.25f, .8f)), Quaternion.identity));
        yield return new WaitForSeconds(.2f);
        waveObjs.Add(Instantiate(caterpillarRightSmall, new Vector2(2.6f, Random.Range(-.25f, .8f)), Quaternion.identity));
        yield return new WaitForSeconds(.2f);
        waveObjs.Add(Instantiate(caterpillarRightSmall, new Vector2(2.6f, Random.Range(-.25f, .8f)), Quaternion.identity));
        yield return new WaitForSeconds(.2f);
        waveObjs.Add(Instantiate(caterpillarRightSmall, new Vector2(2.6f, Random.Range(-.25f, .8f)), Quaternion.identity));

        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        
        HandleEndOfWave();
    }

    /// <summary>
    /// Two medium caterpillars from the right edge, 0.2 s apart.
    /// </summary>
    private IEnumerator Easy10()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(caterpillarRightMed, new Vector2(2.6f, Random.Range(-.25f, .8f)), Quaternion.identity));
        yield return new WaitForSeconds(.2f);
        waveObjs.Add(Instantiate(caterpillarRightMed, new Vector2(2.6f, Random.Range(-.25f, .8f)), Quaternion.identity));

        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        
        HandleEndOfWave();
    }

    /// <summary>
    /// Two medium caterpillars from the left edge, 0.2 s apart.
    /// </summary>
    private IEnumerator Easy11()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(caterpillarLeftMed, new Vector2(-2.85f, Random.Range(-.25f, .8f)), Quaternion.identity));
        yield return new WaitForSeconds(.2f);
        waveObjs.Add(Instantiate(caterpillarLeftMed, new Vector2(-2.85f, Random.Range(-.25f, .8f)), Quaternion.identity));

        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        
        HandleEndOfWave();
    }

    /// <summary>
    /// Two left cyclops at random points with x from -1.9 to 0 and y from 0 to 0.9. The second
    /// spawns after a random delay of 0 to 0.3 s.
    /// </summary>
    private IEnumerator Easy12()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .3f));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        
        // All cyclops are dead.
        HandleEndOfWave();
    }

    /// <summary>
    /// Three left cyclops in the same random area. Each gap is 0 to 0.2 s, so the third appears at
    /// most 0.4 s after the first.
    /// </summary>
    private IEnumerator Easy13()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .2f));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .2f));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// A small caterpillar from each edge, then another such pair 2.5 s later.
    /// </summary>
    private IEnumerator Easy14()
    {
        GameObject[] waveObjs = new GameObject[5];

        waveObjs[0] = Instantiate(caterpillarLeftSmall, new Vector2(-2.85f, Random.Range(-.25f, .8f)), Quaternion.identity);
        waveObjs[1] = Instantiate(caterpillarRightSmall, new Vector2(2.6f, Random.Range(-.25f, .8f)), Quaternion.identity);

        yield return new WaitForSeconds(2.5f);

        waveObjs[3] = Instantiate(caterpillarLeftSmall, new Vector2(-2.85f, Random.Range(-.25f, .8f)), Quaternion.identity);
        waveObjs[4] = Instantiate(caterpillarRightSmall, new Vector2(2.6f, Random.Range(-.25f, .8f)), Quaternion.identity);

        // The array check treats any never-assigned slot like a destroyed object, so only the four
        // spawned caterpillars decide when the wave ends.
        while (LoopWhileAliveArray(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        
        HandleEndOfWave();
    }

    /// <summary>
    /// Four left cyclops at random points on the left half. With gaps of up to 0.2 s each, the last
    /// spawns within 0.6 s.
    /// </summary>
    private IEnumerator Easy15()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .2f));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .2f));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .2f));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// The first two mirrored pairs of Easy1, one second apart, in a four-slot array.
    /// </summary>
    private IEnumerator Easy16()
    {
        GameObject[] waveObjs = new GameObject[4];

        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1f, 0.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1f, 0.5f), Quaternion.identity);

        yield return new WaitForSeconds(1f);

        waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-.9f, 0.5f), Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsRight, new Vector2(.9f, 0.5f), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Two right cyclops at random points with x from 0 to 1.9 and y from 0 to 0.9, the second
    /// after 0 to 0.2 s.
    /// </summary>
    private IEnumerator Easy17()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .2f));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// A mirrored pair, a second pair 3 s later, then a third pair 0.25 s after that. Heights
    /// alternate between 0.6 and 0.8 across the later pairs.
    /// </summary>
    private IEnumerator Easy18()
    {
        GameObject[] waveObjs = new GameObject[6];

        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1f, 0.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1f, 0.5f), Quaternion.identity);

        yield return new WaitForSeconds(3f);

        waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.8f), Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.6f), Quaternion.identity);

        yield return new WaitForSeconds(.25f);

        waveObjs[4] = Instantiate(cyclopsLeft, new Vector2(-.7f, 0.6f), Quaternion.identity);
        waveObjs[5] = Instantiate(cyclopsRight, new Vector2(.7f, 0.8f), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Same positions and timing as Easy18, but all six spawns use the cyclopsRight prefab.
    /// </summary>
    private IEnumerator Easy19()
    {
        GameObject[] waveObjs = new GameObject[6];

        waveObjs[0] = Instantiate(cyclopsRight, new Vector2(-1f, 0.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1f, 0.5f), Quaternion.identity);

        yield return new WaitForSeconds(3f);

        waveObjs[2] = Instantiate(cyclopsRight, new Vector2(-1.2f, 0.8f), Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.6f), Quaternion.identity);

        yield return new WaitForSeconds(.25f);

        waveObjs[4] = Instantiate(cyclopsRight, new Vector2(-.7f, 0.6f), Quaternion.identity);
        waveObjs[5] = Instantiate(cyclopsRight, new Vector2(.7f, 0.8f), Quaternion.identity);

        // This extra pause delays the first alive check, so the wave lasts at least 3 + 0.25 + 1 =
        // 4.25 s even if every enemy dies at once.
        yield return new WaitForSeconds(1f);

        while (LoopWhileAliveArray(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Same positions and timing as Easy18, but all six spawns use the cyclopsLeft prefab.
    /// </summary>
    private IEnumerator Easy20()
    {
        GameObject[] waveObjs = new GameObject[6];

        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1f, 0.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsLeft, new Vector2(1f, 0.5f), Quaternion.identity);

        yield return new WaitForSeconds(3f);

        waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.8f), Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsLeft, new Vector2(1.2f, 0.6f), Quaternion.identity);

        yield return new WaitForSeconds(.25f);

        waveObjs[4] = Instantiate(cyclopsLeft, new Vector2(-.7f, 0.6f), Quaternion.identity);
        waveObjs[5] = Instantiate(cyclopsLeft, new Vector2(.7f, 0.8f), Quaternion.identity);

        // As in Easy19, this pause makes the wave last at least 4.25 s before HandleEndOfWave can
        // run.
        yield return new WaitForSeconds(1f);

        while (LoopWhileAliveArray(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Three right cyclops at random points on the right half, each after a gap of 0 to 0.2 s.
    /// </summary>
    private IEnumerator Easy21()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .2f));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .2f));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        
        // All cyclops are dead.
        HandleEndOfWave();
    }

    /// <summary>
    /// Four right cyclops at random points on the right half. With gaps of up to 0.2 s each, the
    /// last spawns within 0.6 s.
    /// </summary>
    private IEnumerator Easy22()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .2f));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .2f));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .2f));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }
        
        // All cyclops are dead.
        HandleEndOfWave();
    }

    /// <summary>
    /// One right cyclops, then one left cyclops after a random delay of 0 to 0.3 s, each in its own
    /// half of the area.
    /// </summary>
    private IEnumerator Easy23()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .3f));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Four cyclops alternating right, left, right, left, each at a random point in its side's
    /// area, with gaps of 0 to 0.2 s.
    /// </summary>
    private IEnumerator Easy24()
    {
        List<GameObject> waveObjs = new List<GameObject>();

        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .2f));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .2f));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, .2f));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        // The list holds all four spawns, so the wave ends only once both sides are cleared.
        while (LoopWhileAliveList(waveObjs)) {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }
}
