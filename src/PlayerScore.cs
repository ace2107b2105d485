using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the running score and shows it zero-padded to seven characters.
/// </summary>
public class PlayerScore : MonoBehaviour
{
    public bool demoBuild;
    int maxStringLength = 7;

    Text text;
    float playerScore = 0;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
    }

    /// <summary>
    /// The pad count uses the raw score length, so a score longer than seven characters gets no
    /// padding.
    /// </summary>
    void AppendZerosToScore()
    {
        // If the text is under maxStringLength, append 0s to the beginning
        int remainingZeros = maxStringLength - playerScore.ToString().Length;
        for (int i = 0; i < remainingZeros; i++)
        {
            text.text = 0 + text.text;
        }
    }

    public void AddToScore(float x)
    {
        playerScore += x;
        text.text = playerScore.ToString();
        AppendZerosToScore();

        // save to highscores
        PlayerPrefs.SetString("mostRecentScore", text.text);
    }

    public void UpdateSteamLeaderboard()
    {
        SteamLeaderboardFrontEnd steamLeaderboard = FindObjectOfType<SteamLeaderboardFrontEnd>();
        // The float score is cast to int, dropping any fraction.
        steamLeaderboard.UpdatePlayerScore((int)playerScore, true);
    }
}
