/*
 * Initials entry screen shown after a run. Start reads the last score and the stored leaderboard
 * from PlayerPrefs. It returns to Title when the score is empty or all zeros, or when ten entries
 * exist and the score doesn't beat the lowest. Otherwise the player moves between Initial slots
 * with horizontal input and cycles letters with vertical input from the AlveviaController, at most
 * one move per 0.25 s. Pressing Start joins the letters into mostRecentInitials and loads Title.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

public class EnterInitials : MonoBehaviour
{
    public float fadeRate = 0.1f;
    public Text score;
    public Initial[] initials;
    public Image blackScreen;
    public string show = "";
    string mostRecentScore = "";

    float horizontalRefreshRate = 0.1f;
    bool movementReady = true;
    
    /// <summary>
    /// Stored entries are letters followed by digits; these patterns take the trailing digits,
    /// strip their leading zeros, and take the leading letters.
    /// </summary>
    Regex leadingZeros = new Regex(@"^0+");
    Regex numbersOnly = new Regex(@"[0-9]*$");
    Regex lettersOnly = new Regex(@"^[A-Za-z]*");

    /// <summary>
    /// Index into initials of the slot that vertical input edits.
    /// </summary>
    int currentInitial = 0;
    bool isDone = false;

    AlveviaController alveviaController;

    // Start is called before the first frame update
    void Start()
    {
        // Start with a fully black screen
        blackScreen.color = new Color(blackScreen.color.r, blackScreen.color.g, blackScreen.color.b, 1);

        // Get last score from Title
        mostRecentScore = PlayerPrefs.GetString("mostRecentScore");
        // Check if any highscore entries are higher, if not then go back to Title screen
        string[] currentScores = PlayerPrefs.GetString("Leaderboard - " + show).Split(',');
        SortedList<int, string> currentScoresAsIntegers = GetCurrentScoresAsIntegers(currentScores);

        alveviaController = GetComponent<AlveviaController>();

        // Convert
        int mostRecentScoreValue = 0;
        // A score such as "0000000", or an empty string, strips to nothing and counts as no score.
        if (leadingZeros.Replace(mostRecentScore, "").Length > 0)
        {
            // For example "0001500" keeps its trailing digits, loses the leading zeros and parses
            // to 1500.
            mostRecentScoreValue = int.Parse(leadingZeros.Replace(numbersOnly.Match(mostRecentScore).ToString(), ""));
        }
        else
        {
            PlayerPrefs.SetString("mostRecentScore", "");
            PlayerPrefs.SetString("mostRecentInitials", "");
            LoadTitleScene();
        }

        // If the leaderboard is full and the player's score doesn't beat the last entry,
        // push them back out to title
        if (currentScoresAsIntegers.Count - 1 > 0)
        {
            // The comparer sorts descending, so the last key is the lowest score.
            int lastHighScore = currentScoresAsIntegers.Keys[currentScoresAsIntegers.Count - 1];
            // The cutoff applies only with ten entries; with fewer, any nonzero score stays on
            // this screen.
            if (currentScoresAsIntegers.Count == 10)
            {
                // A tie is not enough: a score of 1200 against a lowest entry of 1200 returns to
                // Title.
                if (mostRecentScoreValue <= lastHighScore)
                {
                    PlayerPrefs.SetString("mostRecentScore", "");
                    PlayerPrefs.SetString("mostRecentInitials", "");
                    LoadTitleScene();
                }
            }
        }

        StartCoroutine("BlackScreenFadeOut");
        score.text = mostRecentScore;
    }

    /// <summary>
    /// Skips empty pieces, such as the single empty string from splitting an unset leaderboard. For
    /// "ABC0001200" the key is 1200 and the value is "ABC".
    /// </summary>
    SortedList<int, string> GetCurrentScoresAsIntegers(string[] highscores)
    {
        SortedList<int, string> currentScores = new SortedList<int, string>(new DuplicateKeyComparer<int>());

        for (int i = 0; i < highscores.Length; i++)
        {
            if (highscores[i].Length > 0)
            {
                int intScore = int.Parse(leadingZeros.Replace(numbersOnly.Match(highscores[i]).ToString(), ""));
                string initial = lettersOnly.Match(highscores[i]).ToString();
                currentScores.Add(intScore, initial);
            }
        }
        return currentScores;
    }
    
    // Update is called once per frame
    void Update()
    {
        // Each move clears movementReady and ResetMovement restores it 0.25 s later, so a held
        // stick repeats about four times a second. isDone blocks edits after confirming.
        if (movementReady && !isDone)
        {
            // Vertical wins only when its magnitude is strictly larger; an equal diagonal takes
            // the horizontal branch.
            float absoluteAlveviaHorizontal = Mathf.Abs(alveviaController.AlveviaHorizontal());
            // Vertical has priority over horizontal movement
            if (Mathf.Abs(alveviaController.AlveviaVertical()) > absoluteAlveviaHorizontal)
            {
                //  Vertical Movement for Char selection
                if (alveviaController.AlveviaVertical() > 0)
                {
                    initials[currentInitial].IncrementCharacter();
                    movementReady = false;
                    StartCoroutine("ResetMovement");
                }
                else if (alveviaController.AlveviaVertical() < 0)
                {
                    initials[currentInitial].DecrementCharacter();
                    movementReady = false;
                    StartCoroutine("ResetMovement");
                }
            }
            else
            {
                // Horizontal Movement for Initial selection
                if (alveviaController.AlveviaHorizontal() < 0)
                {
                    movementReady = false;
                    StartCoroutine("ResetMovement");
                    DecrementInitialSelection();
                }
                else if (alveviaController.AlveviaHorizontal() > 0)
                {
                    movementReady = false;
                    StartCoroutine("ResetMovement");
                    IncrementInitialSelection();
                }
            }

        }

        // Confirm initials
        if (alveviaController.PlayerPressedStart())
        {
            isDone = true;
            string mostRecentInitals = "";
            // Letters join in array order, so slots showing A, B and C give "ABC".
            foreach (Initial i in initials)
            {
                mostRecentInitals += i.GetInitial();
            }
            PlayerPrefs.SetString("mostRecentInitials", mostRecentInitals);
            LoadTitleScene();
        }
    }

    void LoadTitleScene()
    {
        Destroy(alveviaController);
        SceneManager.LoadScene("Title");
    }

    /// <summary>
    /// Moves right with wrap-around: with three slots, index 2 goes to 0. The old slot is
    /// deselected first so it hides its arrows.
    /// </summary>
    void IncrementInitialSelection()
    {
        initials[currentInitial].isSelected = false;
        if (currentInitial + 1 < initials.Length)
        {
            currentInitial++;
        }
        else
        {
            currentInitial = 0;
        }
        initials[currentInitial].isSelected = true;
    }

    /// <summary>
    /// Mirror wrap: index 0 goes to the last slot.
    /// </summary>
    void DecrementInitialSelection()
    {
        initials[currentInitial].isSelected = false;
        if (currentInitial - 1 >= 0)
        {
            currentInitial--;
        }
        else
        {
            currentInitial = initials.Length - 1;
        }
        initials[currentInitial].isSelected = true;
    }

    IEnumerator ResetMovement()
    {
        yield return new WaitForSeconds(0.25f);
        movementReady = true;
    }

    /// <summary>
    /// Takes the overlay from clear to opaque over 11 steps of 0.1 s.
    /// </summary>
    IEnumerator BlackScreenFadeIn()
    {
        for (int i = 0; i <= 10; i++)
        {
            blackScreen.color = new Color(0, 0, 0, fadeRate * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator BlackScreenFadeOut()
    {
        // With fadeRate 0.1, alpha goes 1.0 to 0.0 in 11 steps, so the overlay ends fully clear.
        for (int i = 10; i >= 0; i--)
        {
            blackScreen.color = new Color(0, 0, 0, fadeRate * i);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
