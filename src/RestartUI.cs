/*
 * Fills a hold-to-restart meter and loads the Main scene when it is full. ResetRestartUI empties
 * the meter and clears the "R" label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RestartUI : MonoBehaviour
{

    public Text text;
    public Image image;

    void Start()
    {
        GetTextAndImage();
    }

    public void UpdateRestartUI()
    {
        // When either reference is missing, the call only fetches them and returns, so that call
        // neither fills nor resets anything.
        if(text == null || image == null)
        {
            GetTextAndImage();
            return;
        }

        text.text = "R";

        image.fillAmount += Time.deltaTime;
        // Image clamps fillAmount to 0–1, so adding frame time reaches exactly 1 after about a
        // second of repeated calls.
        if(image.fillAmount == 1)
        {
            SceneManager.LoadScene("Main");
        }

    }

    public void ResetRestartUI()
    {
        if (text == null || image == null)
        {
            GetTextAndImage();
            return;
        }

        image.fillAmount = 0;
        text.text = "";
    }

    void GetTextAndImage()
    {
        text = GetComponentInChildren<Text>();
        image = GetComponentInChildren<Image>();
    }
}
