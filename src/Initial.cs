/*
 * One letter slot for initials entry. Its index into A to Z wraps at both ends when stepped. While
 * isSelected is set, its child arrow images show and its letter blinks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Initial : MonoBehaviour
{
    public bool first = false;
    public bool middle = false;
    public bool last = false;
    public bool isSelected = false;

    Text text;
    Image[] arrows;

    string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    int index = 0;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
        arrows = GetComponentsInChildren<Image>();
        StartCoroutine("Blink");
    }

    // Update is called once per frame
    void Update()
    {
        if (isSelected)
        {
            foreach (Image i in arrows)
            {
                i.enabled = true;
            }
        }
        else
        {
            foreach (Image i in arrows)
            {
                i.enabled = false;
            }
        }
    }

    /// <summary>
    /// Each pass waits 0.2 s and then, if selected, hides the letter for 0.1 s, so a selected
    /// letter blinks about every 0.3 s.
    /// </summary>
    IEnumerator Blink()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            if (isSelected)
            {
                text.enabled = false;
                yield return new WaitForSeconds(0.1f);
                text.enabled = true;
            }
        }
    }

    void UpdateCharacter()
    {
        text.text = alphabet[index].ToString();
    }

    /// <summary>
    /// From Z at index 25 the next step goes back to A at index 0; DecrementCharacter wraps the
    /// other way, from A to Z.
    /// </summary>
    public void IncrementCharacter()
    {
        if (index + 1 < alphabet.Length)
        {
            index++;
        }
        else
        {
            index = 0;
        }
        UpdateCharacter();

    }

    public void DecrementCharacter()
    {
        if (index - 1 >= 0)
        {
            index--;
        }
        else
        {
            index = alphabet.Length - 1;
        }
        UpdateCharacter();
    }

    /// <summary>
    /// Reads from the alphabet rather than the Text, so an untouched slot returns "A".
    /// </summary>
    public string GetInitial()
    {
        return alphabet[index].ToString();
    }
}
