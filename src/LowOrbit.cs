/*
 * Runs a scripted tutorial at level start and then shows the level title. Tutorial spawns prompts
 * and targets and waits at each step for the player: first for an outside call to
 * WarpDashSuccessful, then for one eye to be destroyed, then for three. It then removes the
 * prompts and starts WaveOne, which sends StartTitleText to levelTitle. Setting skipTutorial goes
 * straight to WaveOne.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LowOrbit : MonoBehaviour
{
    public float waveLoopTime = .05f;
    public bool skipTutorial;
    public GameObject warpDashTutorial;
    public GameObject l1r1UI;
    public GameObject circleButtonUI;
    public GameObject squareButtonUI;
    public GameObject yellowEye;
    public GameObject levelTitle;
    public GameObject cyclopsRight;
    public GameObject cyclopsLeft;
    private DebrisSpawner debrisSpawner;
    private bool warpDashSuccess;
    private AudioSource[] sounds;

    // Start is called before the first frame update
    void Start()
    {
        sounds = GetComponents<AudioSource>();
        debrisSpawner = GetComponent<DebrisSpawner>();
        if (skipTutorial) StartCoroutine("WaveOne");
        else StartCoroutine("Tutorial");
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    IEnumerator Tutorial()
    {
        yield return new WaitForSeconds(4);
        GameObject warpDashtut = Instantiate(warpDashTutorial, new Vector2(0, 0.6f), Quaternion.identity);
        // Only WarpDashSuccessful ends this wait, checked every waveLoopTime.
        while(!warpDashSuccess)
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        Destroy(warpDashtut);
        yield return new WaitForSeconds(0.5f);
        GameObject spawnedEye = Instantiate(yellowEye, new Vector2(0, 0), Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        GameObject spawnedButton = Instantiate(squareButtonUI, new Vector2(0, 0.6f), Quaternion.identity);
        // Waits until the eye is destroyed, since Unity treats a destroyed object as false.
        while( LoopWhileAlive(spawnedEye))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        Destroy(spawnedButton);
        yield return new WaitForSeconds(1);
        GameObject l1r1Button = Instantiate(l1r1UI, new Vector2(-1.8f, 0.8f), Quaternion.identity);
        spawnedButton = Instantiate(circleButtonUI, new Vector2(0, 0.6f), Quaternion.identity);
        // Three eyes spawn 0.1 seconds apart, and the wait ends only when all three are gone.
        GameObject[] spawnedEyes = new GameObject[3];
        spawnedEyes[0] = Instantiate(yellowEye, new Vector2(-0.6f, 0.3f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        spawnedEyes[1] = Instantiate(yellowEye, new Vector2(0, 0), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        spawnedEyes[2] = Instantiate(yellowEye, new Vector2(0.6f, 0.3f), Quaternion.identity);
        while(LoopWhileAliveArray(spawnedEyes))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }
        Destroy(l1r1Button);
        Destroy(spawnedButton);
        // Starts the title step once the tutorial prompts are cleaned up.
        StartCoroutine("WaveOne");
    }

    public void WarpDashSuccessful()
    {
        warpDashSuccess = true;
    }

    IEnumerator WaveOne()
    {
        yield return new WaitForSeconds(0.5f);
        levelTitle.SendMessage("StartTitleText");
    }

    bool LoopWhileAlive(params GameObject[] args)
	{
        // Returns true if any passed object still exists; a call with no objects returns false.
        foreach(GameObject arg in args)
        {
            if (arg) return true;
        }
		return false;
	}

    bool LoopWhileAliveArray(GameObject[] args)
	{
        foreach(GameObject arg in args)
        {
            if (arg) return true;
        }
		return false;
	}
}
