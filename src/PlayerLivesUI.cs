/*
 * Shows a given string on this object's Text, fetching the Text on demand if SetText runs before
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLivesUI : MonoBehaviour
{

    public Text text;

    void Start ()
    {
        text = GetComponent<Text>();
    }

    public void SetText(string x)
    {
        if (text == null) {
            text = GetComponent<Text>();
        }
        text.text = x;
    }
    
}
