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
        Prefabs.Add<MoveToAnimationCurve>(wipe);
        ScreenWipe screenWipe = Prefabs.Add<ScreenWipe>(wipe);
        Prefabs.Set(screenWipe, "_offScreenDestination", new Vector2(0, 3f));
        Prefabs.Set(screenWipe, "_originalPosition", new Vector2(0, -3f));

        LevelLoader loader = Prefabs.Add<LevelLoader>(new GameObject("Level Loader"));
        Prefabs.Set(loader, "_levelsToLoad", new List<string>(LevelScenes.Levels));
        Prefabs.Set(loader, "_screenWipe", screenWipe);

        EndlessScene.Bosses(new GameObject("Boss Manager"));
    }

    /// <summary>Explosions with their pools, screen shake, background.</summary>
    public static void Effects(Camera camera)
    {
        GameObject effects = new GameObject("Effects");
        ScreenShakeController shake = Prefabs.Add<ScreenShakeController>(effects);
        Prefabs.Set(shake, "cameraTransform", camera.transform);

        ExplosionController explosions = Prefabs.Add<ExplosionController>(effects);
        explosions.explosionPoolSmall = Prefabs.Pool("Explosion Small", Explosion("Explosion Small"));
        explosions.explosionPoolMedium = Prefabs.Pool("Explosion Medium", Explosion("Explosion Medium"));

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
        return pause;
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

    /// <summary>
    /// The ship "Player": the Player and its controls, hitbox, special weapons, and one shoot-point
    /// set with a PlayerShotGroup per weapon level (0 to 5), firing pooled PlayerBullets.
    /// </summary>
    public static Player Ship()
    {
        Player player = Prefabs.Scene<Player>("Player", new Vector3(0, -1f), "Player", null,
            typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource), typeof(AlveviaController));
        GameObject ship = player.gameObject;
        ship.GetComponent<Rigidbody2D>().gravityScale = 0;
        player.chargeShot = Prefabs.Make<ChargeShot>("Charge Shot", null, null, typeof(Rigidbody2D), typeof(CircleCollider2D)).gameObject;
        player.honingBeam = Prefabs.Make<HoningBeam>("Honing Beam", null, null, typeof(Rigidbody2D), typeof(BoxCollider2D)).gameObject;
        player.droneBeam = Prefabs.Make<DroneBeam>("Drone Beam", null, null, typeof(Rigidbody2D), typeof(BoxCollider2D)).gameObject;
        Prefabs.Add<PlayerDronesManager>(Prefabs.Child(ship, "Drones", Vector3.zero));

        PlayerHitbox hitbox = Prefabs.Child<PlayerHitbox>(ship, "Hitbox", Vector3.zero);
        hitbox.playerPrefsName = "hitboxMode";

        GameObject shots = Prefabs.Child(ship, "Shots", Vector3.zero);
        Prefabs.Add<PlayerShotManager>(shots);
        PlayerShootPoints main = Prefabs.Add<PlayerShootPoints>(Prefabs.Child(shots, "Main Shot", Vector3.zero));
        main.PlayerBulletPoolReference = Prefabs.Pool("Player Bullet", Bullet());
        for (int level = 0; level <= PlayerShotManager.MaxLevel; level++)
        {
            PlayerShotGroup group = Prefabs.Add<PlayerShotGroup>(Prefabs.Child(main.gameObject, "Level " + level, Vector3.zero));
            group.damagePerShot = 1f;
            // Level n fires n + 1 bullets side by side.
            for (int i = 0; i <= level; i++)
            {
                Prefabs.Child(group.gameObject, "Point " + i, new Vector3((i - level / 2f) * 0.05f, 0.1f));
            }
        }
        return player;
    }

    static GameObject Bullet()
    {
        PlayerBullet bullet = Prefabs.Make<PlayerBullet>("Player Bullet", null, b => b.bulletSpeed = new Vector2(0, 200f),
            typeof(Rigidbody2D), typeof(BoxCollider2D));
        bullet.GetComponent<Rigidbody2D>().gravityScale = 0;
        bullet.GetComponent<BoxCollider2D>().isTrigger = true;
        return bullet.gameObject;
    }
}
