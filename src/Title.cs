/*
 * Title screen controller. Start sets looping music at volume 0.4, hides the logo and tagline,
 * then runs FadeIn and the endless Cycle. Cycle alternates the logo with the demo or Steam
 * leaderboard, chosen by ApplicationSettings.GetDemoBuild. GetAndResetMostRecentScore takes the
 * score and initials that other scenes left in PlayerPrefs. FadeOutStartGame, MusicFadeOut and
 * BlackScreenFadeIn are the exit fades, and the last one loads Tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Title : MonoBehaviour
{
    public float fadeRate = 0.1f;
    public Image logo;
    public Text version;
    public Image tagLine;
    public Text twitter;
    public DemoLeaderboard demoLeaderboard;
    public SteamLeaderboardFrontEnd steamLeaderboardFrontEnd;
    public Image at;
    public Image blackScreen;
    public Donut donut;
    
    bool isReady = false;
    bool isLeaderboard = false;
    bool isTransitioning = false;
    string mostRecentScore = "";
    string mostRecentInitials = "";

    AudioSource music;
    AlveviaController alveviaController;

    // Start is called before the first frame update
    void Start()
    {
        music = GetComponent<AudioSource>();
        music.volume = 0.4f;
        music.loop = true;

        alveviaController = GetComponent<AlveviaController>();
        logo.color = new Color(1, 1, 1, 0);
        tagLine.color = new Color(1, 1, 1, 0);
        StartCoroutine("FadeIn");
        StartCoroutine("Cycle");
    }

    /// <summary>
    /// Samples mouse movement every 3 s and hides the cursor when the sampled frame shows none;
    /// motion in a sampled frame shows it again until the next sample.
    /// </summary>
    IEnumerator MouseMovement()
    {
        while (true)
        {
            if (Input.GetAxis("Mouse X") == 0 && Input.GetAxis("Mouse Y") == 0)
            {
                Cursor.visible = false;
            }
            else
            {
                Cursor.visible = true;
            }
            yield return new WaitForSeconds(3f);
        }
        
    }
    
    /// <summary>
    /// Clears both keys right after reading them, so returning to Title later does not submit the
    /// same run again.
    /// </summary>
    public void GetAndResetMostRecentScore()
    {
        mostRecentScore = PlayerPrefs.GetString("mostRecentScore");

        PlayerPrefs.SetString("mostRecentScore", "");

        mostRecentInitials = PlayerPrefs.GetString("mostRecentInitials");
        PlayerPrefs.SetString("mostRecentInitials", "");

        // Toss mostRecentScore and mostRecentInitials to the leaderboard script
        // It's there to update the leaderboard and give the player summary as to where they are on the leaderboard
        if (mostRecentScore != null && mostRecentScore.Length > 0)
        {
            demoLeaderboard.AddNewScore(mostRecentScore, mostRecentInitials);
        }
        // This is just so if the player was on the demo, the leaderboard would still turn on
        else
        {
            demoLeaderboard.ActivateLeaderboard();
        }
    }

    /// <summary>
    /// One loop shows the logo for 5 s. The logo then fades out over 1.1 s while the regular
    /// leaderboard fades in. 6 s later the board fades out and the logo returns after FadeIn's 0.5
    /// s delay, about 11 s in all.
    /// </summary>
    IEnumerator Cycle()
    {
        while (true)
        {
            yield return new WaitForSeconds(5f);

            StartCoroutine("FadeOut");
            LeaderBoardFadeIn(false);

            yield return new WaitForSeconds(6f);

            LeaderBoardFadeOut();
            StartCoroutine("FadeIn");
            LeaderBoardFadeOut();
        }
    }

    /// <summary>
    /// isHardcore picks the Steam hardcore board instead of the regular one; the demo path ignores
    /// it.
    /// </summary>
    void LeaderBoardFadeIn(bool isHardcore = false)
    {
        if (ApplicationSettings.GetDemoBuild())
        {
            demoLeaderboard.StartFadeIn();
        }
        else
        {
            if (!isHardcore)
                steamLeaderboardFrontEnd.StartFadeInRegular(false);
            else
                steamLeaderboardFrontEnd.StartFadeInHardcore(false);
        }

    }

    void LeaderBoardFadeOut()
    {
        if (ApplicationSettings.GetDemoBuild())
        {
            demoLeaderboard.StartFadeOut();
        }
        else
        {
            steamLeaderboardFrontEnd.StartFadeOut(false);
        }
    }

    IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i <= 10; i++)
        {
            logo.color = new Color(1, 1, 1, fadeRate * i);
            tagLine.color = new Color(1, 1, 1, fadeRate * i);
            yield return new WaitForSeconds(0.1f);
        }
        // Marks the title as fully shown once alpha reaches 1.
        isReady = true;
    }

    IEnumerator FadeOut()
    {
        for (int i = 10; i >= 0; i--)
        {
            logo.color = new Color(1, 1, 1, fadeRate * i);
            tagLine.color = new Color(1, 1, 1, fadeRate * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Fades every title element to clear over 11 steps of 0.1 s, including the version text and
    /// the twitter and at elements.
    /// </summary>
    IEnumerator FadeOutStartGame()
    {
        for (int i = 10; i >= 0; i--)
        {
            logo.color = new Color(1, 1, 1, fadeRate * i);
            version.color = new Color(1, 1, 1, fadeRate * i);
            tagLine.color = new Color(1, 1, 1, fadeRate * i);
            twitter.color = new Color(1, 1, 1, fadeRate * i);
            at.color = new Color(1, 1, 1, fadeRate * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Ends with the music at volume 0 after 11 steps of 0.1 s.
    /// </summary>
    IEnumerator MusicFadeOut()
    {
        for (int i = 10; i >= 0; i--)
        {
            music.volume = fadeRate * i;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Takes the overlay from clear to opaque in 1.1 s and only then loads Tutorial, so the scene
    /// change happens behind a black screen.
    /// </summary>
    IEnumerator BlackScreenFadeIn()
    {
        for (int i = 0; i <= 10; i++)
        {
            blackScreen.color = new Color(0, 0, 0, fadeRate * i);
            yield return new WaitForSeconds(0.1f);
        }
        SceneManager.LoadScene("Tutorial");
    }
}
