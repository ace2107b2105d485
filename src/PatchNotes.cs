/*
 * Draws an immediate-mode GUI: a borderless button labelled with the version string toggles a
 * scroll view that lists each patch note entry as a red label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PatchNotes : MonoBehaviour
{
    Vector2 scrollPosition = Vector2.zero;

    public string version;
    public Texture buttonTexture;

    [TextArea] 
    public List<string> patchNotesText;

    public int scrollHeight;

    bool showPatchNotes = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(0, 0, 256, 256));

        // GUI.Button returns true only on the click event, so each click flips the flag once.
        if (GUI.Button(new Rect(0, 0, 100, 60), version, GUIStyle.none))
        {
            showPatchNotes = !showPatchNotes;
        }

        GUILayout.EndArea();


        if (showPatchNotes)
        {
            // The viewport is 300 by 200 pixels, while the content rect is 500 wide and
            // scrollHeight tall. scrollHeight must be set to fit all the labels, or the last ones
            // cannot be scrolled into view. The horizontal bar is always shown.
            scrollPosition = GUI.BeginScrollView(new Rect(10, 60, 300, 200), scrollPosition, new Rect(0, 0, 500, scrollHeight), true, false);

            for (int i = 0; i < patchNotesText.Count; i++)
            {
                // OnGUI can run several times per frame, so this builds a new style for every
                // label on every pass.
                GUIStyle activeStyle = new GUIStyle();
                activeStyle.normal.textColor = Color.red;

                GUILayout.Label(patchNotesText[i], activeStyle);
            }

            GUI.EndScrollView();
        }
    }
}
