// Scene "Title": logo, leaderboards, Steam check, settings and the Guppy menus (press start, main menu, options).
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Builds the title screen: a camera, a SteamManager, an ApplicationSettings object with its menu
/// sounds, and one canvas holding the logo, the leaderboards and two Guppy menus. Settings runs
/// first because every menu option is wired to its sound and option methods. Cursor records each
/// menu's panel in the shared Panels dictionary by name, and Option and OptionsMenu look the panel
/// up by the cursor's name, so a menu's Cursor call must come before any of its options. Each
/// option sits on its own row, 0.25 units below the one before, and a toggle, select, slider or
/// binding child sits 1.5 units to its right.
/// </summary>
public static class TitleScene
{
    public static void Build()
    {
        Scenes.MainCamera();
        Prefabs.Add<SteamManager>(new GameObject("SteamManager"));

        ApplicationSettings settings = Settings();
        GameObject canvas = Prefabs.Ui(null, "Canvas", Vector3.zero);
        Prefabs.Add<GuppyMenuController>(canvas);

        // Title sits on the object with the music, the Steam check and the player's controls.
        GameObject titleObject = new GameObject("Title");
        titleObject.AddComponent<AudioSource>();
        Prefabs.Add<AlveviaController>(titleObject);
        Title title = Prefabs.Add<Title>(titleObject);
        Prefabs.Add<SteamScript>(titleObject);
        // PatchNotes shares the Title object, so it sits with the music source and the controls.
        PatchNotes patchNotes = Prefabs.Add<PatchNotes>(titleObject);
        patchNotes.version = "v1.0";
        patchNotes.patchNotesText = new List<string> { "v1.0 - Release." };
        patchNotes.scrollHeight = 200;

        // Logo, tag line and black screen start fully transparent (alpha 0), so nothing shows
        // until something raises their alpha.
        title.logo = Prefabs.Image(canvas, "Logo", new Vector3(0, 0.8f), new Color(1, 1, 1, 0));
        title.tagLine = Prefabs.Image(canvas, "Tag Line", new Vector3(0, 0.4f), new Color(1, 1, 1, 0));
        title.version = Prefabs.Text(canvas, "Version", new Vector3(-2, -1.3f), "v1.0");
        title.twitter = Prefabs.Text(canvas, "Twitter", new Vector3(2, -1.3f), "");
        title.at = Prefabs.Image(canvas, "At", new Vector3(1.6f, -1.3f), Color.white);
        title.demoLeaderboard = Prefabs.Add<DemoLeaderboard>(Prefabs.Text(canvas, "Demo Leaderboard", new Vector3(0, 0.5f), "", 0f).gameObject);
        title.steamLeaderboardFrontEnd = SteamBoard(canvas);
        title.blackScreen = Prefabs.Image(canvas, "Black Screen", Vector3.zero, new Color(0, 0, 0, 0));

        // Menus needs both the canvas and the settings, so it runs last.
        Menus(canvas, title, settings);
    }

    static ApplicationSettings Settings()
    {
        GameObject go = new GameObject("Application Settings");
        Prefabs.Add<VsyncChecker>(go);
        ApplicationSettings settings = Prefabs.Add<ApplicationSettings>(go);
        // Each menu sound has its own child AudioSource, so a move sound and a select sound can
        // play at the same time.
        settings.guppySelect = Prefabs.Child(go, "Guppy Select", Vector3.zero).AddComponent<AudioSource>();
        settings.guppyMove = Prefabs.Child(go, "Guppy Move", Vector3.zero).AddComponent<AudioSource>();
        settings.guppyBack = Prefabs.Child(go, "Guppy Back", Vector3.zero).AddComponent<AudioSource>();
        return settings;
    }

    static SteamLeaderboardFrontEnd SteamBoard(GameObject canvas)
    {
        GameObject board = Prefabs.Ui(canvas, "Steam Leaderboard", new Vector3(0, 0.3f));
        SteamLeaderboardFrontEnd frontEnd = Prefabs.Add<SteamLeaderboardFrontEnd>(board);
        frontEnd.leaderboardTextBox = Prefabs.Image(board, "Text Box", Vector3.zero, new Color(0, 0, 0, 0));
        frontEnd.leaderboardHeader = Prefabs.Text(board, "Header", new Vector3(0, 0.9f), "", 0f);
        frontEnd.leaderboardPositions = Prefabs.Text(board, "Positions", new Vector3(-1, 0), "", 0f);
        frontEnd.leaderboardNames = Prefabs.Text(board, "Names", new Vector3(0, 0), "", 0f);
        frontEnd.leaderboardScores = Prefabs.Text(board, "Scores", new Vector3(1, 0), "", 0f);
        return frontEnd;
    }

    static void Menus(GameObject canvas, Title title, ApplicationSettings settings)
    {
        GuppyCursor mainMenu = Cursor(canvas, "Main Menu Cursor", settings);
        GuppyCursor optionsMenu = Cursor(canvas, "Options Menu Cursor", settings);
        // The options menu has 11 rows (0 to 10) but shows 4 at a time, so it has to scroll.
        optionsMenu.scrollable = true;
        optionsMenu.visibleOptions = 4;
        optionsMenu.resetSelectionOnEnable = true;

        GuppyPressStart pressStart = Prefabs.Add<GuppyPressStart>(Prefabs.Text(canvas, "Press Start", new Vector3(0, -0.6f), "PRESS START").gameObject);
        // Press Start turns on the main menu cursor and plays the select sound when it is enabled.
        pressStart.objectToEnable = mainMenu;
        pressStart.onEnable.AddListener(settings.PlayGuppySelect);

        // The start option runs Title's fade-outs; its black-screen fade loads "Tutorial".
        GuppyOption start = Option<GuppyOption>(mainMenu, "Start", 0, settings);
        // The string form of StartCoroutine finds these Title methods by name at run time, so
        // renaming them breaks this without a compile error.
        start.eventsOnSelect.AddListener(() => title.StartCoroutine("FadeOutStartGame"));
        start.eventsOnSelect.AddListener(() => title.StartCoroutine("MusicFadeOut"));
        start.eventsOnSelect.AddListener(() => title.StartCoroutine("BlackScreenFadeIn"));
        // Pausing the main menu's input stops the player from choosing a second option while the
        // fades run.
        start.eventsOnSelect.AddListener(mainMenu.PauseInput);

        GuppyOption endless = Option<GuppyOption>(mainMenu, "Endless", 1, settings);
        endless.eventsOnSelect.AddListener(settings.StartEndlessMode);
        endless.sceneToSwitchTo = EndlessScene.Name;
        // Both endless options switch to the endless scene after a 0.5 second wait and first set
        // their mode on ApplicationSettings.
        endless.forceWait = 0.5f;

        GuppyOption hardcore = Option<GuppyOption>(mainMenu, "Hardcore Endless", 2, settings);
        hardcore.eventsOnSelect.AddListener(settings.StartHardcoreEndlessMode);
        hardcore.sceneToSwitchTo = EndlessScene.Name;
        hardcore.forceWait = 0.5f;

        GuppyOption options = Option<GuppyOption>(mainMenu, "Options", 3, settings);
        options.menuToEnable = optionsMenu;

        Option<GuppyQuit>(mainMenu, "Quit", 4, settings);

        OptionsMenu(optionsMenu, mainMenu, settings);
    }

    static void OptionsMenu(GuppyCursor menu, GuppyCursor mainMenu, ApplicationSettings settings)
    {
        // Each row++ moves the next option 0.25 units down: Fullscreen is at row 0, and Back ends
        // at row 10, y = -2.5.
        int row = 0;
        GuppyChild fullscreen = Toggle(Option<GuppyOption>(menu, "Fullscreen", row++, settings));
        fullscreen.checkBoxSelected.AddListener(settings.SetFullScreen);
        fullscreen.checkBoxUnselected.AddListener(settings.SetWindowed);
        settings.fullscreen = fullscreen;

        GuppyChild resolution = Select(Option<GuppyOption>(menu, "Resolution", row++, settings), "", new List<string>());
        resolution.isResolutionSelector = true;

        // The three display values give the hitbox choices, stored under the same "hitboxMode" key
        // that the ship's PlayerHitbox reads.
        settings.hitboxMode = Select(Option<GuppyOption>(menu, "Hitbox Mode", row++, settings), "hitboxMode",
            new List<string> { "Full", "Outline", "None" });

        GuppyChild arcade = Toggle(Option<GuppyOption>(menu, "Arcade Stick Mode", row++, settings));
        arcade.playerPrefsName = "arcadeStickMode";
        // Both arcade listeners pass the same key that the toggle stores under.
        arcade.checkBoxSelected.AddListener(() => settings.SetArcadeStickMode("arcadeStickMode"));
        arcade.checkBoxUnselected.AddListener(() => settings.UnselectArcadeStickMode("arcadeStickMode"));
        settings.arcadeStickMode = arcade;

        GuppyOption volumeOption = Option<GuppyOption>(menu, "Music Volume", row++, settings);
        volumeOption.isSlider = true;
        // A slider option has no toggle or select helper, so its child is built directly as a text
        // child.
        GuppyChild volume = Child(volumeOption, GuppyChildType.Slider, "Music Volume Value");
        volume.playerPrefsName = "musicVolume";
        volume.sliderMax = 100;
        volume.mixers.Add(new AudioMixer { name = "Music Mixer" });

        // The tooltip hangs on the options panel rather than on one option, so that every rebind
        // row below can share it.
        Text tooltip = Prefabs.Text(Panels[menu.name], "Tooltip", new Vector3(0, -1.2f), "");
        // This loop fills rows 5 to 8 in the order of Rebinds. Each row gets a text child named
        // after its label plus " Binding".
        foreach (var (label, action, type) in Rebinds)
        {
            GuppyOption rebind = Option<GuppyOption>(menu, label, row++, settings);
            rebind.isRebindableControl = true;
            rebind.actionName = action;
            rebind.bindingType = type;
            rebind.tooltip = tooltip;
            Child(rebind, GuppyChildType.Text, label + " Binding");
        }

        GuppyOption reset = Option<GuppyOption>(menu, "Reset Controls", row++, settings);
        reset.eventsOnSelect.AddListener(settings.ResetAllBindings);

        GuppyOption back = Option<GuppyOption>(menu, "Back", row++, settings);
        back.menuToEnable = mainMenu;
        // Option already added the select sound, so Back plays the select sound first and then the
        // back sound, since a UnityEvent calls listeners in the order they were added.
        back.eventsOnSelect.AddListener(settings.PlayGuppyBack);
    }

    /// <summary>The rebindable controls of the options menu: label, AlveviaActions action name, binding kind.</summary>
    static readonly (string, string, BindingSourceType)[] Rebinds =
    {
        ("Shoot (Keyboard)", "Shoot", BindingSourceType.KeyBindingSource),
        ("Warp (Keyboard)", "Warp", BindingSourceType.KeyBindingSource),
        ("Special (Keyboard)", "Special", BindingSourceType.KeyBindingSource),
        ("Shoot (Controller)", "Shoot", BindingSourceType.DeviceBindingSource),
    };

    /// <summary>
    /// A menu: a panel holding the options and, beside it, the cursor image that moves onto the
    /// selected option (the options are not the cursor's children: it moves and is deactivated).
    /// </summary>
    static GuppyCursor Cursor(GameObject canvas, string name, ApplicationSettings settings)
    {
        // The panel and the cursor are sibling objects at the same spot. Options go under the
        // panel, so deactivating the cursor leaves them in place.
        Panels[name] = Prefabs.Ui(canvas, name.Replace(" Cursor", ""), new Vector3(0, -0.5f));
        GameObject go = Prefabs.Ui(canvas, name, new Vector3(0, -0.5f));
        go.AddComponent<Image>();
        GuppyCursor cursor = Prefabs.Add<GuppyCursor>(go);
        cursor.onMove.AddListener(settings.PlayGuppyMove);
        return cursor;
    }

    /// <summary>
    /// Entries are keyed by cursor name. Because the indexer assigns, building the scene again
    /// replaces the old panels instead of throwing.
    /// </summary>
    static readonly Dictionary<string, GameObject> Panels = new Dictionary<string, GameObject>();

    static T Option<T>(GuppyCursor cursor, string label, int row, ApplicationSettings settings) where T : GuppyOption
    {
        // The label's text is shown in upper case, and the object keeps the label as its name. For
        // example, row 3 ("Options") sits at y = -0.75.
        GameObject go = Prefabs.Text(Panels[cursor.name], label, new Vector3(0, -0.25f * row), label.ToUpperInvariant()).gameObject;
        T option = Prefabs.Add<T>(go);
        option.parentCursor = cursor;
        option.panel = go.GetComponent<RectTransform>();
        // The select sound is added before any listener the caller adds, so it plays first.
        option.eventsOnSelect.AddListener(settings.PlayGuppySelect);
        cursor.options.Add(option);
        return option;
    }

    static GuppyChild Child(GuppyOption option, GuppyChildType type, string name)
    {
        // A toggle shows an image, with an Animator for its checked state; a select, slider or
        // binding shows text.
        GameObject go = type == GuppyChildType.Toggle
            ? Prefabs.Image(option.gameObject, name, new Vector3(1.5f, 0), Color.white).gameObject
            : Prefabs.Text(option.gameObject, name, new Vector3(1.5f, 0), "").gameObject;
        if (type == GuppyChildType.Toggle)
        {
            go.AddComponent<Animator>();
        }
        GuppyChild child = Prefabs.Add<GuppyChild>(go);
        child.type = type;
        child.parent = option;
        // The child is linked both to its option and to the cursor's child list, so both sides can
        // reach it.
        option.guppyChild = child;
        option.parentCursor.optionChildren.Add(child);
        return child;
    }

    static GuppyChild Toggle(GuppyOption option) => Child(option, GuppyChildType.Toggle, option.name + " Toggle");

    static GuppyChild Select(GuppyOption option, string playerPrefsName, List<string> values)
    {
        GuppyChild child = Child(option, GuppyChildType.Select, option.name + " Value");
        child.playerPrefsName = playerPrefsName;
        // The list is used as it is passed in, not copied, so Resolution starts with an empty
        // list.
        child.displayValues = values;
        return child;
    }
}
