using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a timespan and a text field for an on-screen timer; both callbacks are empty.
/// </summary>
public class DebugInGameTimer : MonoBehaviour
{
    private System.TimeSpan _timeSpan;
    private Text _text;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
