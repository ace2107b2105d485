/*
 * Drives the value part of a menu option: a list of text values cycled on each selection, a
 * screen-resolution picker, a checkbox held in an Animator bool, or a numeric slider held as text.
 * The owning option calls HandleSelection on accept and IncrementSlider while a slider has focus.
 * Update mirrors the parent option's enabled state onto the visible component. Slider values are
 * saved to PlayerPrefs as strings and select indexes as ints.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public enum GuppyChildType {
    Select,
    Text,
    Image,
    Toggle,
    Slider,
    Other
}

public class GuppyChild : GuppyObject {
    /// <summary>
    /// Only Select, Toggle and Slider act in HandleSelection; in Update every type but Toggle shows
    /// or hides its Text.
    /// </summary>
    public GuppyChildType type;
    public GuppyOption parent; //FOR WHEN WE NEED TO GET PARENT OPTION INFO
    public List<UnityEngine.Events.UnityEvent> onValueSelect;
    public List<string> displayValues;
    /// <summary>
    /// Index of the shown displayValues entry; this is what a Select saves under playerPrefsName.
    /// </summary>
    public int displayIndex;
    public bool isResolutionSelector;//FOR MENUS THAT DISPLAY THINGS LIKE THE RESOLUTION
    public string playerPrefsName;
    public UnityEngine.Events.UnityEvent checkBoxSelected;
    public UnityEngine.Events.UnityEvent checkBoxUnselected;
    public UnityEngine.Events.UnityEvent onFocus;
    public UnityEngine.Events.UnityEvent offFocus;
    public int sliderMin;
    public int sliderMax = 100;
    public List<AudioMixer> mixers; //FOR WHEN MENU OPTION NEEDS TO ADJUST THE MIXER
    public AudioSource sound;
    List<Resolution> resolutions = new List<Resolution>();
    int resolutionsIndex;
    #region COMPONENTS
    Image image;
    Text text;
    Animator animator;
    #endregion
    void Awake() {
        animator = GetComponent<Animator>();
        image = GetComponent<Image>();
        text = GetComponent<Text>();
    }
    void Start(){
        int resx = 320;
        int resy = 180;
        // Treats the last Screen.resolutions entry as the largest size, then offers 16:9 multiples
        // of 320x180 from x4 to x11 that fit its width: a 1920-wide display gets 1280x720,
        // 1600x900 and 1920x1080.
        Resolution currentResolution = Screen.resolutions[Screen.resolutions.Length - 1];
        for (int i = 4; i < 12; ++i) {
            if (resx * i <= currentResolution.width) {
                resolutions.Add(new Resolution{width = resx * i, height = resy *i});
            }
        }
        // Starting on the largest size makes the first selection wrap to the smallest.
        resolutionsIndex = resolutions.Count - 1;

        if (type == GuppyChildType.Select && isResolutionSelector) {
            text.text = string.Format("{0} x {1}", Screen.width, Screen.height);
        }

        if (type == GuppyChildType.Slider && playerPrefsName.Length > 0) {
            // An empty saved string means nothing is stored yet, so the slider starts at sliderMax
            // and saves it.
            if (PlayerPrefs.GetString(playerPrefsName).Length == 0) {
                PlayerPrefs.SetString(playerPrefsName, sliderMax.ToString());
                text.text = sliderMax.ToString();
            }
            else {
                text.text = PlayerPrefs.GetString(playerPrefsName);
            }
        }
    }
    public void SetText(string text) {
        // Fetched on demand so this works even when called before Awake has cached the component.
        if (this.text == null) {
            this.text = GetComponent<Text>();
        }
        this.text.text = text;
    }
    //FOR IF WE WANT TO HIDE THE OPTION CHILD
    public void HideChild() {
        if (text) {
            // Only alpha changes, so ShowChild brings back the same colour and the components stay
            // enabled.
            text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);
        }
        if (image) {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
        }
    }
    //FOR IF WE WANT TO SHOW THE OPTION CHILD
    public void ShowChild() {
        if (text) {
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1f);
        }
        if (image) {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
        }
    }
    public void SetDefaultToggle(bool isSelected){
        if (animator == null) {
            animator = GetComponent<Animator>();
        }
        animator.SetBool("isSelected", isSelected);
    }
    public void SetDefaultSelect(int index) {
        // index must be a valid displayValues position; the next HandleSelection steps on from it.
        if (text == null) {
            text = GetComponent<Text>();
        }
        displayIndex = index;
        text.text = displayValues[index];
    }
    public void HandleSelection(){
        adjustingSlider = false;
        if (type == GuppyChildType.Toggle) {
            HandleCheckbox();
        }
        else if (type == GuppyChildType.Select) {
            // Each selection advances one step and wraps; the resolution applies at once and keeps
            // the current fullscreen mode. A display narrower than 1280 has no sizes, so it stays.
            if (isResolutionSelector && resolutions.Count > 0) {
                if (resolutionsIndex < resolutions.Count - 1) {
                    resolutionsIndex++;
                }
                else {
                    resolutionsIndex = 0;
                }

                Resolution resolution = resolutions[resolutionsIndex];
                text.text = string.Format("{0} x {1}", resolution.width, resolution.height);
                Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
            }
            else if (displayValues.Count > 0) {
                if (displayIndex < displayValues.Count - 1) {
                    displayIndex++;
                }
                else {
                    displayIndex = 0;
                }

                text.text = displayValues[displayIndex];
                if (playerPrefsName.Length > 0) {
                    PlayerPrefs.SetInt(playerPrefsName, displayIndex);
                }
            }
        }
        else if (type == GuppyChildType.Slider) {
            adjustingSlider = true;
        }
    }
    bool adjustingSlider;
    int sliderValue;
    public void IncrementSlider(int amount) {
        // The value lives only in the Text, so it must parse as an integer: min 0, max 100, text
        // 98 and amount 5 give 103, which is clamped to 100.
        int request = int.Parse(text.text) + amount;
        if (request > sliderMax) {
            request = sliderMax;
        }
        else if (request < sliderMin) {
            request = sliderMin;
        }
        text.text = request.ToString();
    }
    void HandleCheckbox() {
        // The Animator bool is flipped first, then the event matching its new value fires.
        animator.SetBool("isSelected", !animator.GetBool("isSelected"));
        if (animator.GetBool("isSelected")) {
            checkBoxSelected.Invoke();
        }
        else {
            checkBoxUnselected.Invoke();
        }
    }
    public Image GetImage() {
        if (image == null) {
            image = GetComponent<Image>();
        }
        return image;
    }
    public void PlaySound() {
        if (!sound.isPlaying) {
            sound.Play();
        }
    }
    public void StopPlayingSound() {
        if (sound.isPlaying) {
            sound.Stop();
        }
    }
    public void UpdateMixerLevels() {
        // Maps 0..100 to a 0..1 gain and converts it to decibels: 50 gives about -6 dB and 100
        // gives 0 dB. 0 is raised to 0.0001, so the log gives -80 dB instead of negative infinity.
        float val = float.Parse(text.text) / 100;
        if (val == 0) {
            val = 0.0001f;
        }
        foreach (AudioMixer mixer in mixers) {
            // Each mixer receives the same value through an exposed parameter named MusicVol.
            mixer.SetFloat("MusicVol", Mathf.Log10(val) * 20);
        }
        PlayerPrefs.SetString(playerPrefsName, text.text);
    }
    void Update() {
        if (type == GuppyChildType.Toggle) {
            // parent must be assigned; a toggle shows its Image, any other type its Text.
            image.enabled = parent.isEnabled;
        }
        else {
            text.enabled = parent.isEnabled;
        }
        if (type == GuppyChildType.Slider && mixers.Count > 0) {
            // Runs each frame, so mixer volume and the saved string follow the slider text
            // continuously.
            UpdateMixerLevels();
        }
    }
}
