/*
 * Menu button highlight driven by isSelected, which other code sets. Each frame a selected button
 * shows its background Image with black child text, and an unselected one hides the Image and uses
 * white text.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighlightButton : MonoBehaviour
{
    public bool isSelected = false;
    public string action = "";

    Image image;
    Text text;

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        text = GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isSelected)
        {
            image.enabled = true;
            text.color = Color.black;
            if (Input.GetAxis("Submit") > 0)
            {
                Debug.Log("yoooo");
                return;
            }
        }
        else
        {
            image.enabled = false;
            text.color = Color.white;
        }
    }
}
