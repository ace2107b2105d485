/*
 * Checks for a Steam connection after a short delay, trying up to RETRIES times 0.2 s apart. On
 * the first success, it initializes the leaderboard. If every try fails, it switches the game to
 * demo-build settings and has the Title component on the same GameObject take and reset the most
 * recent score. OnGUI shows a red error label when printError is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

public class SteamScript : MonoBehaviour
{
    public const int RETRIES = 3;
    private bool connectedToSteam;

    public bool printError;
    public string errorMessage = "";


    // Start is called before the first frame update
    void Start()
    {
        // connectedToSteam starts false, so each new instance begins the check.
        if(!connectedToSteam)
        {
            StartCoroutine(CheckSteamConnection());
        }
    }

    IEnumerator CheckSteamConnection()
    {
        yield return new WaitForSeconds(0.2f);

        int attemptNumber = 0;

        // attemptNumber counts only failed tries. If the second try succeeds, attemptNumber is 1
        // and the loop stops, so the demo path below is taken only when all three tries fail.
        for(int i = 0; i < RETRIES && connectedToSteam == false; i++)
        {
            if(SteamManager.Initialized)
            {
                connectedToSteam = true;
                SteamLeaderboard.Init();
            }
            else
            {
                attemptNumber++;
                yield return new WaitForSeconds(0.2f);
            }
        }

        //If connection failed
        if(attemptNumber == RETRIES)
        {
            ApplicationSettings.SetDemoBuild();

            // Requires a Title component on this same GameObject.
            GetComponent<Title>().GetAndResetMostRecentScore();
        }
    }


    void OnGUI()
    {
        if (printError)
        {
            GUIStyle activeStyle = new GUIStyle();
            activeStyle.normal.textColor = Color.red;

            GUILayout.BeginArea(new Rect(0, 0, 256, 256));
            GUILayout.Label("Error: " + errorMessage, activeStyle);
            GUILayout.EndArea();
        }
    }
}
