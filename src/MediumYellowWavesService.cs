/*
 * Runs enemy waves as coroutines and plays them in shuffled order, without repeats, until every
 * wave number has been used. StartRandomNextWave takes the next number from a stack that is
 * refilled with 1..maxLevels in random order. It then starts the coroutine named "Medium" plus
 * that number, so every number must match a Medium method. Each wave spawns prefabs, sometimes
 * with pauses, then polls every waveLoopTime seconds until all of them are destroyed, and then
 * calls HandleEndOfWave. Callers read progress with GetIsDone and GetLayersCompleted and clear it
 * with ResetWaveStatus. Start must run before the first StartRandomNextWave because it creates the
 * stack.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MediumYellowWavesService : MonoBehaviour
{
    /// <summary>
    /// When set, Start also launches the wave named by testWave after a two-second delay; normal
    /// calls still work alongside it.
    /// </summary>
    public bool isTesting;
    /// <summary>
    /// Highest wave number put into the shuffled stack, counting from 1 inclusive, so 16 covers
    /// Medium1 to Medium16.
    /// </summary>
    public int maxLevels;
    public GameObject ghost;
    public GameObject ghostWithEyes;
    public GameObject caterpillarRight;
    public GameObject caterpillarLeft;
    public GameObject spider;
    public GameObject cydrill;
    public GameObject cydrills;
    /// <summary>
    /// Suffix for the test wave; for example "12" starts Medium12.
    /// </summary>
    public string testWave = "";
    /// <summary>
    /// Wave numbers still to play in the current cycle, popped one per wave and refilled only when
    /// empty.
    /// </summary>
    private Stack<int> levelsStack;
    private int currentLevel = 1;
    /// <summary>
    /// Set when any wave finishes and stays set until ResetWaveStatus, even if another wave is
    /// started.
    /// </summary>
    private bool isDone = false;
    /// <summary>
    /// Seconds between checks for whether all of a wave's spawned objects are gone.
    /// </summary>
    private float waveLoopTime = .25f;

    /// <summary>
    /// Count of waves finished since the last ResetWaveStatus; waves running at the same time each
    /// add one.
    /// </summary>
    private int layersCompleted = 0;

    // Start is called before the first frame update
    void Start()
    {
        if (isTesting) 
        {
            // Started by name, so the string must match the TestWave method exactly.
            StartCoroutine("TestWave");
        }
        levelsStack = new Stack<int>();
    }

    IEnumerator TestWave() 
    {
        yield return new WaitForSeconds(2f);
        // The composed name must match a Medium method exactly, such as "Medium3".
        StartCoroutine("Medium" + testWave);
    }

    public bool GetIsDone()
    {
        return isDone;
    }

    public int GetLayersCompleted()
    {
        return layersCompleted;
    }

    public void ResetWaveStatus()
    {
        // Clears progress only; the shuffled stack and any running wave coroutines are left as
        // they are.
        isDone = false;
        layersCompleted = 0;
    }

    public void StartRandomNextWave()
    {
        string nextLevel = GetNextLevel();
        Debug.Log(nextLevel);
        // The popped number picks the coroutine by name; for example, 7 starts Medium7.
        StartCoroutine("Medium" + nextLevel);
    }

    private string GetNextLevel()
    {
        currentLevel++;
        // Refilling only when empty plays each number once per cycle, though a new cycle can begin
        // with the number the last one ended on.
        if (levelsStack.Count == 0)
        {
            ResetLevelsStack();
        }
        // Pop returns the last pushed number, which is still random because the push order was
        // shuffled.
        return levelsStack.Pop().ToString();
    }

    private void ResetLevelsStack()
    {
        Debug.Log("Resetting Stack...");
        levelsStack.Clear();
        List<int> intList = new List<int>();
        // With maxLevels of zero or less the list stays empty, and the Pop in GetNextLevel then
        // throws on the empty stack.
        for (var i = 1; i <= maxLevels; i++)
        {
            intList.Add(i);
        }
        // Shuffle is lazy, so the order is drawn only when the foreach below enumerates it; the
        // select passes each element through unchanged.
        var randomList =  from element in intList.Shuffle() select element;
        // Keeps every element, since the list holds exactly maxLevels numbers.
        var intStack = randomList.Take(maxLevels);

        // push onto levelStack
        foreach (int pushElement in intStack)
        {
            levelsStack.Push(pushElement);
        }
    }

    private void HandleEndOfWave()
    {
        // Reached from each wave coroutine once all of its spawned objects are gone.
        isDone = true;
        layersCompleted++;
    }

    /// <summary>
    /// Uses Unity's bool conversion of GameObject, which is false for null and for destroyed
    /// objects. It returns true while at least one listed object still exists, and false for an
    /// empty list.
    /// </summary>
    bool LoopWhileAlive(params GameObject[] args)
    {
        foreach(GameObject waveObj in args)
        {
            if (waveObj)
            {
                return true;
            }
        }
        return false;
    }

       /// <summary>
       /// Same check for an array passed as is.
       /// </summary>
       bool LoopWhileAliveArray(GameObject[] args)
    {
        foreach(GameObject waveObj in args)
        {
            if (waveObj)
            {
                return true;
            }
        }
        return false;
    }

       /// <summary>
       /// The waves pass a List, so this is the overload they use.
       /// </summary>
       bool LoopWhileAlive(List<GameObject> args)
    {
        foreach(GameObject waveObj in args)
        {
            if (waveObj)
            {
                return true;
            }
        }
        return false;
    }

    /*
    Wave 01, 02:
    Ghosts
    */
    IEnumerator Medium1()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        // Random.Range(0f, 0f) always gives 0, so this ghost spawns at x = 0 with a y from 0 to 1.
        waveObjs.Add(Instantiate(ghost, new Vector2(Random.Range(0f, 0f), Random.Range(0f, 1f)), Quaternion.identity));

        // The wave ends on the first check after the last object is destroyed, so it ends up to
        // waveLoopTime seconds late.
        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }

    IEnumerator Medium2()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(ghost, new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(0f, 1f)), Quaternion.identity));
        waveObjs.Add(Instantiate(ghost, new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(0f, 1f)), Quaternion.identity));

        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }

    /*
    Wave 03 - 07: 
    Caterpillar
    */
    IEnumerator Medium3()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        // caterpillarLeft starts at x = -2.85 and caterpillarRight at x = 2.6, each at a random
        // height from -0.25 to 0.8.
        waveObjs.Add(Instantiate(caterpillarLeft, new Vector2(-2.85f, Random.Range(-0.25f, .8f)), Quaternion.identity)); // FromSide
        waveObjs.Add(Instantiate(caterpillarRight, new Vector2(2.6f, Random.Range(-0.25f, .8f)), Quaternion.identity)); // FromSide2


        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }

    IEnumerator Medium4()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(caterpillarLeft, new Vector2(-2.85f, Random.Range(-0.25f, .8f)), Quaternion.identity)); // FromSide
        // The alive check below starts only after the last spawn, so destroying the first
        // caterpillar during this pause cannot end the wave early.
        yield return new WaitForSeconds(.2f);
        waveObjs.Add(Instantiate(caterpillarLeft, new Vector2(-2.85f, Random.Range(-0.25f, .8f)), Quaternion.identity)); // FromSide


        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }

    IEnumerator Medium5()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(caterpillarRight, new Vector2(2.6f, Random.Range(-0.25f, .8f)), Quaternion.identity)); // FromSide2
        yield return new WaitForSeconds(.2f);
        waveObjs.Add(Instantiate(caterpillarRight, new Vector2(2.6f, Random.Range(-0.25f, .8f)), Quaternion.identity)); // FromSide2

        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }

    IEnumerator Medium6()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(caterpillarLeft, new Vector2(-2.85f, Random.Range(-0.25f, .8f)), Quaternion.identity)); // FromSide


        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }

    IEnumerator Medium7()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(caterpillarRight, new Vector2(2.6f, Random.Range(-0.25f, .8f)), Quaternion.identity)); // FromSide2

        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }

    /*
    Wave 08 - 10: 
    Spiders
    */
    IEnumerator Medium8()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(spider, new Vector2(0, 0.50f), Quaternion.identity));


        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }

    IEnumerator Medium9()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(spider, new Vector2(Random.Range(-1.6f, 1.6f), Random.Range(0f, 0.9f)), Quaternion.identity));
        // The second spider arrives two seconds later at another random spot in the same range.
        yield return new WaitForSeconds(2f);
        waveObjs.Add(Instantiate(spider, new Vector2(Random.Range(-1.6f, 1.6f), Random.Range(0f, 0.9f)), Quaternion.identity));

        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }

    IEnumerator Medium10()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(spider, new Vector2(Random.Range(-1.6f, 1.6f), Random.Range(0f, 0.9f)), Quaternion.identity));

        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }

    /*
    Wave 11 - 15: 
    Cydrills
    */
    IEnumerator Medium11()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(cydrills, new Vector2(0f, 2.5f), Quaternion.identity));
        // Pauses add up to eight seconds (3 + 2 + 3) before the alive check can end this wave.
        yield return new WaitForSeconds(3f);
        waveObjs.Add(Instantiate(cydrill, new Vector2(1f, 2f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(1.25f, 2.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(1.5f, 3f), Quaternion.identity));
        yield return new WaitForSeconds(2f);
        waveObjs.Add(Instantiate(cydrills, new Vector2(0f, 2.5f), Quaternion.identity));
        yield return new WaitForSeconds(3f);
        waveObjs.Add(Instantiate(cydrill, new Vector2(-1f, 2f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(-1.25f, 2.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(-1.5f, 3f), Quaternion.identity));


        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }

    IEnumerator Medium12()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(cydrill, new Vector2(-1.75f, 2.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(1.75f, 2.5f), Quaternion.identity));
        // After three seconds, six more spawn as mirrored pairs around x = 0 at heights 2.5, 3 and
        // 3.5.
        yield return new WaitForSeconds(3f);
        waveObjs.Add(Instantiate(cydrill, new Vector2(-1.65f, 2.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(1.65f, 2.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(1.55f, 3f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(-1.55f, 3f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(1.45f, 3.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(-1.45f, 3.5f), Quaternion.identity));


        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }

    IEnumerator Medium13()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(cydrills, new Vector2(-.5f, 3.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrills, new Vector2(.5f, 4.75f), Quaternion.identity));
        // Groups spawn 3.5 seconds apart, so this wave lasts at least seven seconds.
        yield return new WaitForSeconds(3.5f);
        waveObjs.Add(Instantiate(cydrills, new Vector2(0f, 2.25f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrills, new Vector2(-.25f, 3.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrills, new Vector2(.25f, 4.75f), Quaternion.identity));
        yield return new WaitForSeconds(3.5f);
        waveObjs.Add(Instantiate(cydrills, new Vector2(0f, 2.25f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrills, new Vector2(-.75f, 3.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrills, new Vector2(.75f, 4.75f), Quaternion.identity));


        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }

    IEnumerator Medium14()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(cydrill, new Vector2(1f, 2f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(1.25f, 2.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(1.5f, 3f), Quaternion.identity));
        yield return new WaitForSeconds(2f);
        waveObjs.Add(Instantiate(cydrills, new Vector2(0f, 2.5f), Quaternion.identity));
        yield return new WaitForSeconds(3f);
        waveObjs.Add(Instantiate(cydrill, new Vector2(-1f, 2f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(-1.25f, 2.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(-1.5f, 3f), Quaternion.identity));


        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }

    IEnumerator Medium15()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        // Same mirrored layout as Medium12's second group, spawned all at once with no delay.
        waveObjs.Add(Instantiate(cydrill, new Vector2(-1.65f, 2.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(1.65f, 2.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(1.55f, 3f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(-1.55f, 3f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(1.45f, 3.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cydrill, new Vector2(-1.45f, 3.5f), Quaternion.identity));


        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }

    IEnumerator Medium16()
    {
        List<GameObject> waveObjs = new List<GameObject>();
        // Like one ghost of Medium2, using the ghostWithEyes prefab with the same spawn ranges.
        waveObjs.Add(Instantiate(ghostWithEyes, new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(0f, 1f)), Quaternion.identity));

        while(LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        HandleEndOfWave();
    }
}
