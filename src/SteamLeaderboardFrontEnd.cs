/*
 * Shows global leaderboard results in three aligned Text columns: positions, names and scores. On
 * the title scene of a non-demo build, Start waits until SteamLeaderboard is ready and asks for
 * the top ten. Results come back through PassBackScores, which builds the column strings and
 * caches them for either the regular or the hardcore board. The StartFadeIn methods copy a cached
 * set into the columns and raise alpha in steps. After a game, UpdatePlayerScore clears
 * playerRank, uploads the score and polls until PassBackPlayerEntry delivers a nonzero rank, then
 * requests the entries around it, which return and may fade in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Text.RegularExpressions;

public class SteamLeaderboardFrontEnd : MonoBehaviour
{
    public bool demoBuild;
    public bool inGame;

    public Image leaderboardTextBox;
    public Text leaderboardHeader;
    public Text leaderboardPositions;
    public Text leaderboardNames;
    public Text leaderboardScores;

    public bool hasMenu;
    public GuppyCursor restartMenu;

    /// <summary>
    /// Zero means no rank has arrived yet; GetSurroundingEntries waits on it.
    /// </summary>
    int playerRank;
    Text text;
    Scene scene;

    /// <summary>
    /// Cached column text for the regular board; filled by PassBackScores and read by
    /// StartFadeInRegular.
    /// </summary>
    string positionsText = "";
    string namesText = "";
    string scoresText = "";

    /// <summary>
    /// Hardcore cache, filled only when PassBackScores is called with isHardcoreMode true.
    /// </summary>
    string hardcorePositionsText = "";
    string hardcoreNamesText = "";
    string hardcoreScoresText = "";

    Regex leadingZeros = new Regex(@"^0+");
    Regex numbersOnly = new Regex(@"[0-9]*$");
    Regex lettersOnly = new Regex(@"^[A-Za-z]*");

    static string SCENE_TO_RUN_ON = "Title";
    // Start is called before the first frame update
    void Start()
    {  
        text = GetComponent<Text>();
        scene = SceneManager.GetActiveScene();

        // Demo builds and every other scene skip the top-ten request.
        if (!demoBuild && scene.name == SCENE_TO_RUN_ON)
        {
            StartCoroutine(GetTopTenScores());
        }
    }

    IEnumerator GetTopTenScores()
    {
        // Polls once per frame; if the board never becomes ready, the request is never made.
        while (!SteamLeaderboard.IsReady())
        {
            yield return null;
        }

        SteamLeaderboard.GetTopTenLeaderboardEntries(this);
    }

    public void PassBackScores(List<PlayerLeaderboardEntry> results, bool isHardcoreMode = false, bool fadeIn = false, bool fadeBox = false)
    {
        Debug.Log("Setting returned Scores.");
        Debug.Log(results.Count);

        string positionTempString = "";
        string namesTempString = "";
        string scoresTempString = "";

        string headerColor = "";

        // Each row ends in a newline, so the three columns line up row by row. For ranks 1 and 2,
        // the positions string becomes "1. \n2. \n".
        for (int i = 0; i < results.Count; i++)
        {
            var result = results[i];

            headerColor = "<color=#" + GetRankColor(result.GetPosition()) + ">";

            positionTempString += results[i].GetPosition() + ". \n";
            namesTempString += TrimPlayerName(result.GetPlayerName()) + "\n";
            scoresTempString += result.GetPlayerScore() + "\n";
        }

        // The mode flag picks which cache receives the strings; the other cache is left untouched.
        if(isHardcoreMode)
        {
            hardcorePositionsText = positionTempString;
            hardcoreNamesText = namesTempString;
            hardcoreScoresText = scoresTempString;
        }
        else
        {
            positionsText = positionTempString;
            namesText = namesTempString;
            scoresText = scoresTempString;
        }

        // Without fadeIn, the strings are only cached and stay hidden until a StartFadeIn method
        // is called.
        if (fadeIn)
        {
            if(isHardcoreMode)
            {
                StartFadeInHardcore(fadeBox);
            }
            else
            {
                StartFadeInRegular(fadeBox);
            }
        }
    }

    /// <summary>
    /// Returns a hex color string for a rank: rank 1 has its own value, ranks 2 and 3 share one,
    /// ranks 4 to 10 share one, and every other rank, including 0 and negatives, gets the default.
    /// </summary>
    string GetRankColor(int playerRank)
    {
        string playerRankColorString = "cd7f32";

        //If they are top 10
        switch(playerRank)
        {
            case 1:
                playerRankColorString = "99e550";
                break;
            case 2:
            case 3:
                playerRankColorString = "fbd063";
                break;
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
                playerRankColorString = "c0c0c0";
                break;
        }

        return playerRankColorString;
    }

    string TrimPlayerName(string name)
    {
        // Names over 30 characters are cut to 30 characters plus an ellipsis; a 35-character name
        // becomes 33 characters.
        if (name.Length > 30)
        {
            return name.Substring(0, 30) + "...";
        }

        return name;
    }

    public void PassBackPlayerEntry(int playerRank)
    {
        this.playerRank = playerRank;
    }

    IEnumerator GetSurroundingEntries(bool fadeIn)
    {
        // Checks every 0.1 s of scaled time until the board is ready and a rank has arrived; while
        // the time scale is zero it stalls.
        while(!SteamLeaderboard.IsReady() || playerRank == 0)
        {
            yield return new WaitForSeconds(0.1f);
        }

        SteamLeaderboard.GetSurroundingEntries(playerRank, this, fadeIn);
    }

    public void StartFadeInRegular(bool fadeBox = false)
    {
        // The header and all three columns are replaced together, so the displayed board always
        // matches one cache.
        leaderboardHeader.text = "Global - Regular";

        leaderboardPositions.text = positionsText;
        leaderboardNames.text = namesText;
        leaderboardScores.text = scoresText;

        StartCoroutine("FadeIn", fadeBox);
    }

    public void StartFadeInHardcore(bool fadeBox = false)
    {
        leaderboardHeader.text = "Global - Hardcore";

        leaderboardPositions.text = hardcorePositionsText;
        leaderboardNames.text = hardcoreNamesText;
        leaderboardScores.text = hardcoreScoresText;

        StartCoroutine("FadeIn", fadeBox);
    }

    /// <summary>
    /// Fades in whatever text the columns already hold, without replacing it.
    /// </summary>
    public void StartFadeIn(bool fadeBox = false)
    {
        StartCoroutine("FadeIn", fadeBox);
    }

    IEnumerator FadeIn(bool fadeBox)
    {
        // After a half-second delay, alpha goes through 11 steps (0, 0.1, up to 1.0) spaced 0.1 s
        // apart, so the fade takes about 1.6 s in total; only alpha changes, and RGB is kept.
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i <= 10; i++)
        {
            if (fadeBox)
            {
                // The background box fades only when fadeBox is set; otherwise its alpha is left
                // as it was.
                leaderboardTextBox.color = new Color(leaderboardTextBox.color.r, leaderboardTextBox.color.g, leaderboardTextBox.color.b, 0.1f * i);
            }

            leaderboardHeader.color = new Color(leaderboardHeader.color.r, leaderboardHeader.color.g, leaderboardHeader.color.b, 0.1f * i);
            leaderboardPositions.color = new Color(leaderboardPositions.color.r, leaderboardPositions.color.g, leaderboardPositions.color.b, 0.1f * i);
            leaderboardNames.color = new Color(leaderboardNames.color.r, leaderboardNames.color.g, leaderboardNames.color.b, 0.1f * i);
            leaderboardScores.color = new Color(leaderboardScores.color.r, leaderboardScores.color.g, leaderboardScores.color.b, 0.1f * i);

            yield return new WaitForSeconds(0.1f);
        }

        // The restart menu is enabled only after the text reaches full opacity.
        if(hasMenu)
        {
            restartMenu.EnableGuppyObject();
        }
    }

    public void StartFadeOut(bool fadeBox = false)
    {
        StartCoroutine("FadeOut", fadeBox);
    }

    IEnumerator FadeOut(bool fadeBox)
    {
        yield return new WaitForSeconds(0.5f);

        // The same steps as FadeIn in reverse, from alpha 1.0 down to 0.
        for (int i = 10; i >= 0; i--)
        {
            if (fadeBox)
            {
                leaderboardTextBox.color = new Color(leaderboardTextBox.color.r, leaderboardTextBox.color.g, leaderboardTextBox.color.b, 0.1f * i);
            }

            leaderboardHeader.color = new Color(leaderboardHeader.color.r, leaderboardHeader.color.g, leaderboardHeader.color.b, 0.1f * i);
            leaderboardPositions.color = new Color(leaderboardPositions.color.r, leaderboardPositions.color.g, leaderboardPositions.color.b, 0.1f * i);
            leaderboardNames.color = new Color(leaderboardNames.color.r, leaderboardNames.color.g, leaderboardNames.color.b, 0.1f * i);
            leaderboardScores.color = new Color(leaderboardScores.color.r, leaderboardScores.color.g, leaderboardScores.color.b, 0.1f * i);

            yield return new WaitForSeconds(0.1f);
        }
    }

    public void UpdatePlayerScore(int score, bool fadeInLeaderboard)
    {
        // A rank from an earlier upload would be stale.
        playerRank = 0;
        // The upload's callback triggers the rank fetch, which in turn sets playerRank through
        // PassBackPlayerEntry.
        SteamLeaderboard.UpdateScoreAndGetPlayerEntry(score);
        // Started by name with one argument, which becomes the coroutine's fadeIn parameter.
        StartCoroutine("GetSurroundingEntries", fadeInLeaderboard);
    }
}
