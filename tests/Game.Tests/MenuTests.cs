using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 2 (the title's Guppy menus and options) and job 18 (the old start menu).</summary>
public class MenuTests
{
    [Fact]
    public void CursorWrapsWaitsBetweenMovesAndTheScrollingMenuRotates()
    {
        GuppyCursor main = TitlePlay.OpenMainMenu();
        TitlePlay.Press(KeyCode.UpArrow);
        Assert.Equal("Quit", main.options[main.selection].name);
        TitlePlay.Press(KeyCode.DownArrow);
        Assert.Equal(0, main.selection);

        // Held down, the cursor moves once, then again only after the 0.2 s input delay.
        Input.SetKey(KeyCode.S, true);
        Engine.Run(0.3f);
        Input.SetKey(KeyCode.S, false);
        Engine.Run(0.3f);
        Assert.Equal(2, main.selection);

        // The options menu scrolls: the selection stays on top while the list turns under it,
        // showing four options from there.
        GuppyCursor options = TitlePlay.OpenOptions(main);
        // Up from the top does not change selection: the list turns so "Back" comes to index 0.
        TitlePlay.Press(KeyCode.UpArrow);
        Assert.Equal(0, options.selection);
        Assert.Equal(new[] { "Back", "Fullscreen", "Resolution", "Hitbox Mode" }, Showing(options));
        TitlePlay.Press(KeyCode.DownArrow);
        // Two Downs turn the list twice more, bringing "Resolution" to the top.
        TitlePlay.Press(KeyCode.DownArrow);
        Assert.Equal(new[] { "Resolution", "Hitbox Mode", "Arcade Stick Mode", "Music Volume" }, Showing(options));
    }

    static string[] Showing(GuppyCursor cursor)
    {
        // An option counts as shown when its Text alpha is above zero; the result keeps the order
        // of cursor.options.
        return cursor.options.Where(o => o.GetComponent<Text>().color.a > 0).Select(o => o.name).ToArray();
    }

    [Fact]
    public void AcceptOpensTheOptionsAndBackReturnsToTheMainMenu()
    {
        GuppyCursor main = TitlePlay.OpenMainMenu();
        // Cancel has no handler in the menus: nothing changes.
        TitlePlay.Press(KeyCode.Escape);
        Assert.True(main.isEnabled);

        GuppyCursor options = TitlePlay.OpenOptions(main);
        Assert.True(options.isEnabled);
        // Opening the options deactivates the main menu's game object, not only its cursor.
        Assert.False(main.gameObject.activeSelf);

        TitlePlay.Press(KeyCode.UpArrow);
        // As in the scrolling test, Up from the first option brings "Back" to the top, and Return
        // takes it.
        TitlePlay.Press(KeyCode.Return);
        Assert.True(main.isEnabled);
        Assert.False(options.gameObject.activeSelf);

        // Disabled from outside its own Update (as the pause menu is), it disables its option children too.
        TitlePlay.OpenOptions(main);
        Assert.All(options.optionChildren, child => Assert.True(child.isEnabled));
        options.DisableGuppyObject();
        // Guards the All check below, which would pass on an empty list.
        Assert.NotEmpty(options.optionChildren);
        Assert.All(options.optionChildren, child => Assert.False(child.isEnabled));
        // The main cursor keeps "Options" selected while the options menu is open and after it is
        // disabled.
        Assert.Equal("Options", main.options[main.selection].name);
    }

    [Fact]
    public void TogglesSelectsAndSliderChangeAndTheSavedOnesAreReadBackAfterARestart()
    {
        // Starts from zero so the 1 checked next can only come from opening the options.
        QualitySettings.vSyncCount = 0;
        GuppyCursor options = TitlePlay.OpenOptions(TitlePlay.OpenMainMenu());
        Assert.Equal(1, QualitySettings.vSyncCount);

        TitlePlay.Press(KeyCode.Return);                     // Fullscreen off
        Assert.False(Screen.fullScreen);
        TitlePlay.Press(KeyCode.DownArrow);
        TitlePlay.Press(KeyCode.Return);                     // Resolution: wraps to the smallest 16:9
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
        TitlePlay.Press(KeyCode.DownArrow);
        TitlePlay.Press(KeyCode.Return);                     // Hitbox Mode: Full -> Outline
        Assert.Equal(1, PlayerPrefs.GetInt("hitboxMode"));
        TitlePlay.Press(KeyCode.DownArrow);
        TitlePlay.Press(KeyCode.Return);                     // Arcade Stick Mode on
        Assert.Equal(1, PlayerPrefs.GetInt("arcadeStickMode"));
        TitlePlay.Press(KeyCode.DownArrow);
        // After the Down, the list has turned so the selected "Music Volume" sits at index 0; its
        // child Text holds the value.
        Text volume = options.options[0].guppyChild.GetComponent<Text>();
        Assert.Equal("100", volume.text);
        Input.SetKey(KeyCode.LeftArrow, true);               // the slider steps once a frame
        // Three frames held give three steps: 100 becomes 97; the extra Step after release lets
        // the value settle before it is read.
        Engine.Step(); Engine.Step(); Engine.Step();
        Input.SetKey(KeyCode.LeftArrow, false);
        Engine.Step();
        Assert.Equal("97", volume.text);
        Assert.Equal("97", PlayerPrefs.GetString("musicVolume"));
        Screen.SetResolution(1920, 1080, true);

        // A restart: the title reads the saved choices back and the ship's hitbox shows the outline.
        TitlePlay.Restart();
        // One frame after the restart lets ApplicationSettings read the saved prefs into its
        // option texts and animator.
        Engine.Step();
        ApplicationSettings settings = Object.FindObjectOfType<ApplicationSettings>();
        Assert.Equal("Outline", settings.hitboxMode.GetComponent<Text>().text);
        Assert.True(settings.arcadeStickMode.GetComponent<Animator>().GetBool("isSelected"));

        SceneManager.LoadScene("Tutorial");
        // The Tutorial scene gives a ship whose hitbox sprite shows the saved "Outline" mode.
        Engine.Run(0.05f);
        Assert.Equal("Hitbox Outline", Object.FindObjectOfType<PlayerHitbox>().GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void OnADisplayNarrowerThan1280TheResolutionStaysAsItIs()
    {
        TestWorld.Start();
        // Only 800x600 and 1024x768 are offered, so no resolution is 1280 wide or wider.
        Screen.resolutions = new[] { new Resolution { width = 800, height = 600 }, new Resolution { width = 1024, height = 768 } };
        Screen.SetResolution(1024, 768, true);
        GuppyCursor main = TitlePlay.OpenMainMenu(fresh: false);
        GuppyCursor options = TitlePlay.OpenOptions(main);
        var logged = new System.Collections.Generic.List<string>();
        System.Action<string> handler = Debug.LogHandler;
        // Log lines are captured while Return is pressed on the Resolution option, then the old
        // handler is put back before any assert can fail.
        Debug.LogHandler = logged.Add;
        TitlePlay.Press(KeyCode.DownArrow);
        TitlePlay.Press(KeyCode.Return);
        Debug.LogHandler = handler;
        Screen.SetResolution(1920, 1080, true);
        Assert.DoesNotContain(logged, line => line.StartsWith("Error"));
        // The shown resolution stays at the current 1024 x 768.
        Assert.Equal("1024 x 768", options.options[options.selection].guppyChild.GetComponent<Text>().text);
    }

    [Fact]
    public void EndlessAndHardcoreSetTheModeAndLoadTheEndlessScene()
    {
        GuppyCursor main = TitlePlay.OpenMainMenu();
        // Two Downs reach the third main option, which sets hardcore endless mode; 0.6 s lets the
        // scene load.
        TitlePlay.Press(KeyCode.DownArrow);
        TitlePlay.Press(KeyCode.DownArrow);
        TitlePlay.Press(KeyCode.Return);
        Assert.True(ApplicationSettings.GetHardcoreEndlessMode());
        Engine.Run(0.6f);
        Assert.Equal(EndlessScene.Name, SceneManager.GetActiveScene().name);

        // The endless scene replaced the title, so the main menu is opened again before choosing
        // the second option.
        main = TitlePlay.OpenMainMenu();
        TitlePlay.Press(KeyCode.DownArrow);
        TitlePlay.Press(KeyCode.Return);
        Assert.False(ApplicationSettings.GetHardcoreEndlessMode());
        Engine.Run(0.6f);
        Assert.Equal(EndlessScene.Name, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RebindingSavesTheNewKeyWhichHoldsAfterARestartUntilReset()
    {
        GuppyOption shoot = TitlePlay.ListenForShoot();
        // While it waits for a key, the option shows underscores instead of a key name.
        Assert.Equal("_____", shoot.guppyChild.GetComponent<Text>().text);
        TitlePlay.Press(KeyCode.V);
        Assert.Equal("V", shoot.guppyChild.GetComponent<Text>().text);
        // The new binding is saved in the "AlveviaBindings" pref as "Shoot:Key=V".
        Assert.Contains("Shoot:Key=V", PlayerPrefs.GetString("AlveviaBindings"));

        // After a restart the ship shoots with V, not Z.
        TitlePlay.Restart();
        SceneManager.LoadScene("Tutorial");
        Engine.Run(0.1f);
        AlveviaActions ship = Object.FindObjectOfType<Player>().GetComponent<AlveviaController>().GetAlveviaActions();
        // After the restart, Z no longer presses the ship's shoot action and V does.
        Input.SetKey(KeyCode.Z, true);
        Engine.Step();
        Assert.False(ship.shoot.IsPressed);
        Input.SetKey(KeyCode.Z, false);
        Input.SetKey(KeyCode.V, true);
        Engine.Step();
        Assert.True(ship.shoot.IsPressed);
        Input.SetKey(KeyCode.V, false);

        // Reset Controls brings Z back, saved.
        TitlePlay.Restart();
        GuppyCursor options = TitlePlay.OpenOptions(TitlePlay.OpenMainMenu());
        TitlePlay.Press(KeyCode.UpArrow);
        // Two Ups from the top of the options turn "Reset Controls" to index 0.
        TitlePlay.Press(KeyCode.UpArrow);
        Assert.Equal("Reset Controls", options.options[0].name);
        TitlePlay.Press(KeyCode.Return);
        Assert.Contains("Shoot:Key=Z", PlayerPrefs.GetString("AlveviaBindings"));
    }

    [Fact]
    public void RebindingRejectsAKeyAlreadyBoundAndTheMenuGoesOn()
    {
        GuppyOption shoot = TitlePlay.ListenForShoot();
        TitlePlay.Press(KeyCode.X);
        // X is rejected with a tooltip, nothing is saved, and the shoot option still shows Z.
        Assert.Equal("'X' is already bound to another action.", shoot.tooltip.text);
        Assert.Equal("", PlayerPrefs.GetString("AlveviaBindings"));
        Assert.Equal("Z", shoot.guppyChild.GetComponent<Text>().text);

        // The cursor is no longer paused.
        TitlePlay.Press(KeyCode.DownArrow);
        // The Down moves the list on, so the next option is now at index 0.
        Assert.Equal("Warp (Keyboard)", shoot.parentCursor.options[0].name);
    }

    [Fact]
    public void QuitQuits()
    {
        TitlePlay.OpenMainMenu();
        TitlePlay.Press(KeyCode.UpArrow);
        // Checked first, so the true below can only come from Return on "Quit".
        Assert.False(Application.quitRequested);
        TitlePlay.Press(KeyCode.Return);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void OldStartMenuResetsTheRunAndAnyKeyLoadsTheScoreScene()
    {
        TestWorld.Start();
        Scenes.RegisterAll();
        // Stale run values, which loading the old "Menu" scene resets to level 1, score 0 and 3
        // lives.
        GameVarsObject.Level = 4;
        GameVarsObject.Score = 1200;
        GameVarsObject.Lives = 0;
        SceneManager.LoadScene("Menu");
        Engine.Run(0.5f);
        Assert.Equal((1, 0, 3), (GameVarsObject.Level, GameVarsObject.Score, GameVarsObject.Lives));
        // Action1 is an InControl control type rather than a key; pressing it loads the "Score"
        // scene.
        TitlePlay.Press(InControl.InputControlType.Action1);
        Assert.Equal("Score", SceneManager.GetActiveScene().name);
    }
}
