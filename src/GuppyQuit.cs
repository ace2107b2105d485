/*
 * Runs the option's select events, then quits the application.
 */
using UnityEngine;

public class GuppyQuit : GuppyOption {
    public override void ActivateGuppyOption() {
        eventsOnSelect.Invoke();
        Application.Quit();
    }
}
