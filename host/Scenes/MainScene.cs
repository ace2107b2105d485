// Scene "Main": the ship, the HUD, pause menu, restart UI, explosions, screen shake, background, LevelLoader.
// Its parts (Ship, Hud, Effects, Pause) are shared with the Tutorial and the endless scene.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class MainScene
{
    public static void Build()
    {
        Camera camera = Scenes.MainCamera();
        Effects(camera);
        Pause();
        Hud();
        Ship();

        GameObject wipe = new GameObject("Screen Wipe");
        wipe.AddComponent<SpriteRenderer>();
        // As big as the 640 x 360 view, it waits and leaves just beyond its top and bottom edges.
        wipe.transform.localScale = new Vector3(6.4f, 3.6f, 1f);
        Prefabs.Add<MoveToAnimationCurve>(wipe);
        ScreenWipe screenWipe = Prefabs.Add<ScreenWipe>(wipe);
        Prefabs.Set(screenWipe, "_offScreenDestination", new Vector2(0, 4f));
        Prefabs.Set(screenWipe, "_originalPosition", new Vector2(0, -4f));

        LevelLoader loader = Prefabs.Add<LevelLoader>(new GameObject("Level Loader"));
        Prefabs.Set(loader, "_levelsToLoad", new List<string>(LevelScenes.Levels));
        Prefabs.Set(loader, "_screenWipe", screenWipe);

        EndlessScene.Bosses(new GameObject("Boss Manager"));
        Bosses.HealthBar(Prefabs.Ui(null, "Boss Canvas", Vector3.zero));
        global::Effects.Background();
    }

    /// <summary>Explosions with their pools (shared assets), screen shake, the enemies' sounds.</summary>
    public static void Effects(Camera camera)
    {
        GameObject effects = new GameObject("Effects");
        ScreenShakeController shake = Prefabs.Add<ScreenShakeController>(effects);
        Prefabs.Set(shake, "cameraTransform", camera.transform);

        ExplosionController explosions = Prefabs.Add<ExplosionController>(effects);
        explosions.explosionPoolSmall = global::Effects.Pool("Explosion Small", () => Explosion("Explosion Small"));
        explosions.explosionPoolMedium = global::Effects.Pool("Explosion Medium", () => Explosion("Explosion Medium"));
        global::Effects.EnemySounds(effects);

        ExplosionManager manager = Prefabs.Add<ExplosionManager>(effects);
        manager.explosions = new List<OneOffSprite> { OneOff("Big Explosion") };
        manager.smallExplosions = new List<OneOffSprite> { OneOff("Small Explosion") };
    }

    /// <summary>A pooled explosion: two sprite variants; its clip's end releases it to the pool.</summary>
    static GameObject Explosion(string name)
    {
        Explosion explosion = Prefabs.Make<Explosion>(name);
        Animator animator = explosion.GetComponent<Animator>();
        animator.AddEvent("Explode", 0.5f, "ReleaseExplosion");
        var sprites = new List<ExplosionSprite>();
        for (int i = 0; i < 2; i++)
        {
            ExplosionSprite sprite = Prefabs.Child<ExplosionSprite>(explosion.gameObject, "Sprite " + i, Vector3.zero);
            sprite.animator = animator;
            sprites.Add(sprite);
        }
        Prefabs.Set(explosion, "_explosionSprites", sprites);
        return explosion.gameObject;
    }

    static OneOffSprite OneOff(string name)
    {
        return Prefabs.Make<OneOffSprite>(name);
    }

    /// <summary>PauseManager with its menu: resume, retry, title.</summary>
    public static PauseManager Pause()
    {
        GameObject canvas = Prefabs.Ui(null, "Pause Canvas", Vector3.zero);
        Prefabs.Add<GuppyMenuController>(canvas);
        PauseManager pause = Prefabs.Add<PauseManager>(canvas);
        pause.pauseBackground = Prefabs.Image(canvas, "Pause Background", Vector3.zero, new Color(1, 1, 1, 0));
        pause.pauseTitle = Prefabs.Text(canvas, "Pause Title", new Vector3(0, 0.6f), "PAUSED", 0f);

        GameObject cursorObject = Prefabs.Ui(canvas, "Pause Cursor", new Vector3(-1, 0));
        cursorObject.AddComponent<Image>();
        GuppyCursor cursor = Prefabs.Add<GuppyCursor>(cursorObject);
        cursor.resetSelectionOnEnable = true;
        pause.pauseMenu = cursor;
        PauseOption(cursor, "Resume", 0).eventsOnSelect.AddListener(pause.UnpauseGame);
        PauseOption(cursor, "Retry", 1).eventsOnSelect.AddListener(pause.RetryLevel);
        PauseOption(cursor, "Title", 2).eventsOnSelect.AddListener(pause.ReturnToTitle);
        GameOverBoard(canvas, pause);
        return pause;
    }

    /// <summary>
    /// The in-game Steam board (game over in a Steam build): the player's rank and the entries
    /// around it, hidden until it fades in, then its restart menu: retry, title.
    /// </summary>
    static void GameOverBoard(GameObject canvas, PauseManager pause)
    {
        GameObject board = Prefabs.Ui(canvas, "Game Over Leaderboard", new Vector3(0, 0.3f));
        SteamLeaderboardFrontEnd frontEnd = Prefabs.Add<SteamLeaderboardFrontEnd>(board);
        frontEnd.inGame = true;
        frontEnd.leaderboardTextBox = Prefabs.Image(board, "Leaderboard Box", Vector3.zero, new Color(0, 0, 0, 0));
        frontEnd.leaderboardHeader = Prefabs.Text(board, "Leaderboard Header", new Vector3(0, 0.9f), "", 0f);
        frontEnd.leaderboardPositions = Prefabs.Text(board, "Leaderboard Positions", new Vector3(-1, 0), "", 0f);
        frontEnd.leaderboardNames = Prefabs.Text(board, "Leaderboard Names", new Vector3(0, 0), "", 0f);
        frontEnd.leaderboardScores = Prefabs.Text(board, "Leaderboard Scores", new Vector3(1, 0), "", 0f);

        GameObject cursorObject = Prefabs.Ui(board, "Restart Cursor", new Vector3(-1, -1f));
        cursorObject.AddComponent<Image>();
        GuppyCursor cursor = Prefabs.Add<GuppyCursor>(cursorObject);
        frontEnd.hasMenu = true;
        frontEnd.restartMenu = cursor;
        PauseOption(cursor, "Restart", 0).eventsOnSelect.AddListener(pause.RetryLevel);
        PauseOption(cursor, "Quit To Title", 1).eventsOnSelect.AddListener(pause.ReturnToTitle);
    }

    static GuppyOption PauseOption(GuppyCursor cursor, string label, int row)
    {
        GameObject go = Prefabs.Text(cursor.gameObject, label, new Vector3(0, -0.25f * row), label.ToUpperInvariant()).gameObject;
        GuppyOption option = Prefabs.Add<GuppyOption>(go);
        option.parentCursor = cursor;
        option.panel = go.GetComponent<RectTransform>();
        cursor.options.Add(option);
        return option;
    }

    /// <summary>Energy bar with reserve energy, lives, score, level meter, restart meter.</summary>
    public static void Hud()
    {
        GameObject canvas = Prefabs.Ui(null, "HUD", Vector3.zero);

        GameObject bar = Prefabs.Ui(canvas, "Energy Bar", new Vector3(-2, 1.2f));
        EnergyBarUI energy = Prefabs.Add<EnergyBarUI>(bar);
        energy.cells = Prefabs.Image(bar, "Cells", Vector3.zero, Color.white);
        energy.highlights = Prefabs.Image(bar, "Highlights", Vector3.zero, Color.white);
        energy.warpMeter = Prefabs.Image(bar, "Warp Meter", new Vector3(0, -0.1f), Color.white);
        energy.upgradeMeter = Prefabs.Image(bar, "Upgrade Meter", new Vector3(0, -0.2f), Color.white);
        energy.livesMeter = Prefabs.Text(bar, "Lives Meter", new Vector3(0.5f, 0), "");

        GameObject reserve = Prefabs.Image(bar, "Reserve Energy", new Vector3(0.8f, 0), Color.white).gameObject;
        reserve.AddComponent<AudioSource>();
        Prefabs.Add<ReserveEnergyUI>(reserve);
        Prefabs.Text(reserve, "Reserve Text", Vector3.zero, "RESERVE", 0f);

        Prefabs.Add<PlayerLivesUI>(Prefabs.Text(canvas, "Lives", new Vector3(-2, 1f), "x3").gameObject);
        Prefabs.Add<PlayerScore>(Prefabs.Text(canvas, "Score", new Vector3(2, 1.2f), "0000000").gameObject);

        GameObject level = Prefabs.Ui(canvas, "Level Meter", new Vector3(-2, 0.9f));
        PlayerLevelManager levels = Prefabs.Add<PlayerLevelManager>(level);
        levels.levelMeterFill = Prefabs.Image(level, "Level Meter Fill", Vector3.zero, Color.white);
        levels.text = Prefabs.Text(level, "Level", new Vector3(0.3f, 0), "L0");
        levels.pointsToLevel = new List<int> { 10, 20, 30, 40, 50 };

        GameObject restart = Prefabs.Ui(canvas, "Restart", new Vector3(0, 0));
        Prefabs.Add<RestartUI>(restart);
        Prefabs.Image(restart, "Restart Fill", Vector3.zero, Color.white).fillAmount = 0;
        Prefabs.Text(restart, "Restart Text", Vector3.zero, "");
    }

    // The project's layers for the ship and its shots (Physics 2D matrix): the shots (and the drones' detection
    // zones) pass through the ship, each other and the enemies' shots.
    public const int PlayerLayer = 8;
    public const int PlayerShotLayer = 11;
    // The screen's edges stop the ship alone.
    public const int BoundaryLayer = 12;

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Layers()
    {
        Physics2D.IgnoreLayerCollision(PlayerLayer, PlayerShotLayer);
        Physics2D.IgnoreLayerCollision(PlayerShotLayer, PlayerShotLayer);
        Physics2D.IgnoreLayerCollision(PlayerShotLayer, Enemies.EnemyBulletLayer);
        for (int layer = 0; layer < 32; layer++)
        {
            Physics2D.IgnoreLayerCollision(BoundaryLayer, layer, layer != PlayerLayer);
        }
    }

    /// <summary>
    /// The ship "Player": the Player and its controls, the special weapons (charge shot,
    /// honing beam, drones), a main shoot-point set with a PlayerShotGroup per weapon level (0 to 5) and a
    /// narrower focus set that replaces it while focusing, firing pooled PlayerBullets.
    /// </summary>
    public static Player Ship()
    {
        Player player = Prefabs.Scene<Player>("Player", new Vector3(0, -1f), "Player", null,
            typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource), typeof(AlveviaController));
        GameObject ship = player.gameObject;
        ship.GetComponent<Rigidbody2D>().gravityScale = 0;
        // The small hitbox the PlayerHitbox sprite shows (6 px), not the collider's 1 x 1 unit default.
        ship.GetComponent<BoxCollider2D>().size = new Vector2(0.06f, 0.06f);
        player.chargeShot = ChargeShotPrefab();
        player.honingBeam = HoningBeamPrefab();

        PlayerHitbox hitbox = Prefabs.Child<PlayerHitbox>(ship, "Hitbox", Vector3.zero);
        hitbox.playerPrefsName = "hitboxMode";
        hitbox.full = new Sprite { name = "Hitbox Full" };
        hitbox.outline = new Sprite { name = "Hitbox Outline" };

        GameObject shots = Prefabs.Child(ship, "Shots", Vector3.zero);
        PlayerShotManager manager = Prefabs.Add<PlayerShotManager>(shots);
        GameObject main = ShootPoints(shots, "Main Shot", 0.05f, 1f);
        GameObject focus = ShootPoints(shots, "Focus Shot", 0.02f, 1.5f);
        Prefabs.Set(manager, "_focusShots", new List<GameObject> { focus });
        Prefabs.Set(manager, "_disabledWhileFocused", new List<GameObject> { main });
        SetLayer(ship, PlayerLayer);

        Drones(ship);
        Boundaries();
        return player;
    }

    /// <summary>The screen's edges: solid walls just outside the 640 x 360 view (AspectRatioBoundaries pulls top and bottom in on 16:10 screens).</summary>
    static void Boundaries()
    {
        GameObject go = new GameObject("Boundaries");
        AspectRatioBoundaries boundaries = Prefabs.Add<AspectRatioBoundaries>(go);
        boundaries.topBoundary = Wall(go, "Top Boundary", new Vector3(0, 1.9f), new Vector2(6.4f, 0.2f));
        boundaries.bottomBoundary = Wall(go, "Bottom Boundary", new Vector3(0, -1.9f), new Vector2(6.4f, 0.2f));
        Wall(go, "Left Boundary", new Vector3(-3.3f, 0), new Vector2(0.2f, 3.6f));
        Wall(go, "Right Boundary", new Vector3(3.3f, 0), new Vector2(0.2f, 3.6f));
    }

    static GameObject Wall(GameObject parent, string name, Vector3 at, Vector2 size)
    {
        GameObject wall = Prefabs.Child(parent, name, at);
        wall.AddComponent<BoxCollider2D>().size = size;
        wall.layer = BoundaryLayer;
        return wall;
    }

    /// <summary>A shoot-point set: level n fires n + 1 bullets side by side, spacing apart.</summary>
    static GameObject ShootPoints(GameObject shots, string name, float spacing, float damage)
    {
        PlayerShootPoints points = Prefabs.Add<PlayerShootPoints>(Prefabs.Child(shots, name, Vector3.zero));
        points.PlayerBulletPoolReference = Prefabs.Pool("Player Bullet", Bullet<PlayerBullet>("Player Bullet"));
        for (int level = 0; level <= PlayerShotManager.MaxLevel; level++)
        {
            PlayerShotGroup group = Prefabs.Add<PlayerShotGroup>(Prefabs.Child(points.gameObject, "Level " + level, Vector3.zero));
            group.damagePerShot = damage;
            for (int i = 0; i <= level; i++)
            {
                Prefabs.Child(group.gameObject, "Point " + i, new Vector3((i - level / 2f) * spacing, 0.1f));
            }
        }
        return points.gameObject;
    }

    /// <summary>
    /// The green special: two drones beside the ship (off until the special turns one on), each with a
    /// detection zone, facing a point ahead of the ship when no enemy is near, firing aimed drone bullets.
    /// </summary>
    static void Drones(GameObject ship)
    {
        GameObject dronesObject = Prefabs.Child(ship, "Drones", Vector3.zero);
        PlayerDronesManager drones = Prefabs.Add<PlayerDronesManager>(dronesObject);
        Prefabs.Set(drones, "_energyCost", 25f);
        Transform ahead = Prefabs.Child(ship, "Drone Target", new Vector3(0, 1f)).transform;
        var list = new List<PlayerDrone>();
        for (int i = 0; i < 2; i++)
        {
            PlayerDrone drone = Prefabs.Child<PlayerDrone>(dronesObject, "Drone " + (i + 1), new Vector3(i == 0 ? -0.12f : 0.12f, 0), null,
                typeof(CircleCollider2D));
            CircleCollider2D zone = drone.GetComponent<CircleCollider2D>();
            zone.isTrigger = true;
            zone.radius = 1f;
            Prefabs.Set(drone, "_defaultTarget", ahead);
            PlayerShootPoints points = Prefabs.Add<PlayerShootPoints>(drone.gameObject);
            points.PlayerBulletPoolReference = Prefabs.Pool("Drone Bullet", Bullet<PlayerDroneBullet>("Drone Bullet", b => b.speed = 200f));
            PlayerShotGroup group = Prefabs.Add<PlayerShotGroup>(Prefabs.Child(drone.gameObject, "Shot", Vector3.zero));
            Prefabs.Child(group.gameObject, "Point", new Vector3(0, 0.03f));
            list.Add(drone);
        }
        Prefabs.Set(drones, "_playerDrones", list);
        SetLayer(dronesObject, PlayerShotLayer);
    }

    static GameObject Bullet<T>(string name, System.Action<T> configure = null) where T : PlayerBullet
    {
        T bullet = Prefabs.Make<T>(name, null, b => { b.bulletSpeed = new Vector2(0, 200f); configure?.Invoke(b); },
            typeof(Rigidbody2D), typeof(BoxCollider2D));
        bullet.GetComponent<Rigidbody2D>().gravityScale = 0;
        bullet.GetComponent<BoxCollider2D>().isTrigger = true;
        bullet.GetComponent<BoxCollider2D>().size = new Vector2(0.02f, 0.05f);
        SetLayer(bullet.gameObject, PlayerShotLayer);
        return bullet.gameObject;
    }

    /// <summary>The grey special: held on the ship, kinematic with its collider off until fired.</summary>
    static GameObject ChargeShotPrefab()
    {
        ChargeShot shot = Prefabs.Make<ChargeShot>("Charge Shot", null, c => c.speed = 200f, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource));
        Shot(shot.gameObject, 0.06f);
        shot.GetComponent<Rigidbody2D>().isKinematic = true;
        shot.GetComponent<CircleCollider2D>().enabled = false;
        shot.trail = Prefabs.Make<OneOffSprite>("Charge Shot Trail", null, o => o.lifetime = 0.2f).gameObject;
        shot.aoeIndicator = Prefabs.Make<OneOffSprite>("Charge Shot Splash", null, o => o.lifetime = 0.3f).gameObject;
        return shot.gameObject;
    }

    /// <summary>
    /// The red special: a beam that bursts into eight honing missiles. The missiles' own script is not
    /// among the game's classes: each is a player Laser (hurts what it touches, then fades).
    /// </summary>
    static GameObject HoningBeamPrefab()
    {
        HoningBeam beam = Prefabs.Make<HoningBeam>("Honing Beam", null, b => b.speed = 150f, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource));
        Shot(beam.gameObject, 0.04f);
        Laser missile = Prefabs.Make<Laser>("Honing Missile", null, null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource));
        Shot(missile.gameObject, 0.1f);
        beam.honingMissile = missile.gameObject;
        return beam.gameObject;
    }

    static void Shot(GameObject go, float radius)
    {
        go.GetComponent<Rigidbody2D>().gravityScale = 0;
        CircleCollider2D circle = go.GetComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = radius;
        SetLayer(go, PlayerShotLayer);
    }

    static void SetLayer(GameObject go, int layer)
    {
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = layer;
        }
    }
}
