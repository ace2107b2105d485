/*
 * Keeps a top-ten score table in PlayerPrefs under a key built from show. The table is a
 * comma-terminated list of entries: initials, a dash and a seven-digit zero-padded score. Awake
 * seeds a default table when the key is empty, and AddNewScore parses every stored entry, inserts
 * the new score and writes back at most ten entries. HandleCurrentLeaderboard then rebuilds the
 * displayed text from storage, and the fade coroutines change only the text's alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;

public class DemoLeaderboard : MonoBehaviour
{
  public string show = "";
  private string currentLeaderboard;
  private Text text;
  private float fadeRate = 0.1f;

  private int maxStringLength = 7;
  /// <summary>
  /// leadingZeros strips zeros but keeps the last digit, so 0040000 becomes 40000 and 0000000
  /// becomes 0. numbersOnly takes the trailing digit run and lettersOnly the leading initials, so
  /// KQZ - 0040000 yields 40000 and KQZ.
  /// </summary>
  private Regex leadingZeros = new Regex(@"^0+(?=\d)");
  private Regex numbersOnly = new Regex("[0-9]*$");
  private Regex lettersOnly = new Regex(@"^[A-Za-z]*");

  void Awake()
  {
    // Only an empty or missing value triggers the default ten entries; an existing table is never
    // overwritten here.
    if (PlayerPrefs.GetString("Leaderboard - " + this.show).Length == 0) {
      String scores = "KQZ - 0040000,VXB - 0035000,QWP - 0030000,ZKV - 0025000,XBQ - 0020000,PZW - 0015000,WQK - 0010000,BVX - 0005000,ZPQ - 0002500,AAA - 0001000,";
      PlayerPrefs.SetString("Leaderboard - " + this.show, scores);
    }
  }

  void Start()
  {
    text = GetComponent<Text>();

    ShowLeaderboard();
  }

  public void ActivateLeaderboard() {
    HandleCurrentLeaderboard();
  }

  private void HandleCurrentLeaderboard()
  {
    if (text == null) {
      text = GetComponent<Text>();
    }

    currentLeaderboard = PlayerPrefs.GetString("Leaderboard - " + this.show);

    String[] highScores = currentLeaderboard.Split(',');
    String newString = this.show + "\n---------------\n";

    // Every stored list ends with a comma, so Split leaves an empty last element. Below ten
    // elements the bound drops that element, and the default string's 11 elements show exactly 10
    // lines.
    for (int i = 0; i < (highScores.Length >= 10 ? 10 : highScores.Length - 1); i++)
    {
      newString += (i + 1).ToString() + ". " + highScores[i] + "\n";
    }

    text.text = newString;
  }

  public void AddNewScore(string newScoreString, string playerInitials)
  {
    Debug.Log("newScoreString " + newScoreString);
    Debug.Log("playerInitials " + playerInitials);
    // Int32.Parse throws a FormatException if newScoreString holds anything other than digits.
    int newScore = Int32.Parse(leadingZeros.Replace(newScoreString, ""));
    String highScores = PlayerPrefs.GetString("Leaderboard - " + this.show);
    String[] highScoresArray = highScores.Split(',');

    SortedList<int, String> allHighscores = GetCurrentScoresAsIntegers(highScoresArray);

    // Empty initials are stored as AAA.
    if (playerInitials.Length > 0) {
      allHighscores.Add(newScore, playerInitials);
    } else {
      allHighscores.Add(newScore, "AAA");
    }

    String[] allHighscoresStringArray = new string[allHighscores.Count];
    int i = 0;

    foreach(KeyValuePair<int, String> entry in allHighscores)
    {
      Debug.Log(entry.Value + " - " + entry.Key);
      allHighscoresStringArray[i] = entry.Value + " - " + AppendZerosToScore(entry.Key.ToString());
      i++;
    }

    UpdatePlayerPrefs(allHighscoresStringArray);
  }

  private SortedList<int, String> GetCurrentScoresAsIntegers(String[] highscores)
  {
    // Score is the key here, and the DuplicateKeyComparer passed in decides how equal scores and
    // the entry order are handled.
    SortedList<int, String> allHighscores = new SortedList<int, String>(new DuplicateKeyComparer<int>());

    for (int i = 0; i < highscores.Length; i++)
    {
      // Skips the empty element left by the trailing comma.
      if (highscores[i].Length > 0) {
        Match match = numbersOnly.Match(highscores[i]);
        Match initialsMatch = lettersOnly.Match(highscores[i]);

        int matchedScore = Int32.Parse(leadingZeros.Replace(match.ToString(), ""));
        String matchedInitials = initialsMatch.ToString();

        allHighscores.Add(matchedScore, matchedInitials);
      }
    }

    return allHighscores;
  }

  private void UpdatePlayerPrefs(String[] allHighscores)
  {
    String highScores = "";
    // Keeps only the first ten entries in the list's order and ends each with a comma, which the
    // display loop's bound depends on.
    for (int i = 0; i < (allHighscores.Length >= 10 ? 10 : allHighscores.Length); i++)
    {
      highScores += allHighscores[i];
      highScores += ",";
    }

    PlayerPrefs.SetString("Leaderboard - " + this.show, highScores);

    HandleCurrentLeaderboard();
  }

  private String AppendZerosToScore(String score)
  {
    // Pads on the left to seven characters, so 2500 becomes 0002500. A longer number gives a
    // negative count and is left unchanged.
    String builder = score;
    int zerosToAdd = maxStringLength - score.Length;

    for (int i = 0; i < zerosToAdd; i++)
    {
      builder = 0.ToString() + builder;
    }

    return builder;
  }

  public void ShowLeaderboard()
  {
    text.enabled = true;
  }

  public void StartFadeIn()
  {
    StartCoroutine("FadeIn");
  }

  public void StartFadeOut()
  {
    StartCoroutine("FadeOut");
  }

  IEnumerator FadeIn()
  {
    yield return new WaitForSeconds(0.5f);

    for (int i = 0; i <= 10; i++)
    {
      text.color = new Color(1, 1, 1, (fadeRate * i));
      yield return new WaitForSeconds(0.1F);
    }
  }

  IEnumerator FadeOut()
  {
    yield return new WaitForSeconds(0.5f);

    for (int i = 10; i >= 0; i--)
    {
      text.color = new Color(1, 1, 1, (fadeRate * i));
      yield return new WaitForSeconds(0.1F);
    }
  }
}
