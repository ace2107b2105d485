/*
 * Shows a blinking prompt and, once the input delay has passed, reacts to start, cancel or accept
 * by firing onEnable, enabling objectToEnable and deactivating itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuppyPressStart : GuppyObject{
    public GuppyObject objectToEnable;
    public UnityEvent onEnable;
    public float blinkRate = 1;

    Text text;
    private GuppyPressStart()
    {
        isEnabled = true;
        inputReady = false;
    }
    // Start is called before the first frame update
    void Start(){
        GetGuppyMenuController();
        text = GetComponent<Text>();
        StartCoroutine("Flash");
        StartInputReadyReset();
    }
    IEnumerator Flash(){
        // Each cycle hides the text for blinkRate seconds, then shows it for blinkRate seconds.
        while (isEnabled) {
            yield return new WaitForSeconds(blinkRate);
            text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
            yield return new WaitForSeconds(blinkRate);
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        }
    }
    void Update(){
        text.enabled = isEnabled;
        // StartInputReadyReset in Start makes presses count only after inputReadyTimer seconds of
        // unscaled time.
        HandleInputReadyReset();
        if ((PlayerPressedAnyButton() && inputReady)) {
            onEnable.Invoke();
            objectToEnable.EnableGuppyObject();
            isEnabled = false;
            gameObject.SetActive(false);
        }
    }
}
