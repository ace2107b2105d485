// Job 4: the ship in the Main scene the host builds, driven through its own input (AlveviaController's keys).
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    /// <summary>A still target: an Enemy with a small solid collider and a sprite (shots read its flash colour).</summary>
    static Enemy Target(Vector3 position, float health)
    {
        GameObject go = new GameObject("Target") { tag = Enemy.ENEMY_TAG };
        go.transform.position = position;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<CircleCollider2D>().radius = 0.05f;
        Enemy enemy = Prefabs.Add<Enemy>(go);
        enemy.health = health;
        return enemy;
    }

    /// <summary>The Main scene's ship, HUD, pause menu and effects, without the level (its waves would get in the way).</summary>
    static Player Ship()
    {
        Engine.Build(() =>
        {
            Camera camera = Scenes.MainCamera();
            MainScene.Effects(camera);
            MainScene.Pause();
            MainScene.Hud();
            MainScene.Ship();
        });
        Engine.Run(0.2f);
        return Object.FindObjectOfType<Player>();
    }

    static void Hold(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Engine.Run(seconds);
        Input.SetKey(key, false);
        Engine.Step();
    }

    [Fact]
    public void TheShipMovesAndItsBulletsHurtAnEnemyInLine()
    {
        TestWorld.Start();
        Player player = Ship();
        Vector3 start = player.transform.position;
        Enemy enemy = Target(start + new Vector3(-0.5f, 1f), 100f);

        // Fired from the ship, the bullets fly up past the enemy off to the side.
        Hold(KeyCode.Z, 0.8f);
        Assert.Equal(100f, enemy.health);
        Assert.Contains(Object.FindObjectsOfType<PlayerBullet>(), b => b.transform.position.y > start.y + 1.5f);

        // Left for a third of a second at speed 1.5, then the same bullets hit it, one damage each.
        Hold(KeyCode.LeftArrow, 1f / 3f);
        Assert.InRange(player.transform.position.x, start.x - 0.55f, start.x - 0.45f);
        Assert.Equal(start.y, player.transform.position.y, 3);
        Hold(KeyCode.Z, 0.8f);
        Assert.InRange(enemy.health, 90f, 96f);
        Assert.Equal(3, player.lives);

        // Focused, the ship moves at half speed and the focus shot (1.5 a bullet) replaces the main one.
        Engine.Run(0.5f);
        Input.SetKey(KeyCode.LeftShift, true);
        float x = player.transform.position.x;
        Hold(KeyCode.RightArrow, 1f / 3f);
        Assert.InRange(player.transform.position.x - x, 0.2f, 0.3f);
        Hold(KeyCode.Z, 0.3f);
        Input.SetKey(KeyCode.LeftShift, false);
        PlayerBullet[] shots = Object.FindObjectsOfType<PlayerBullet>();
        Assert.NotEmpty(shots);
        Assert.All(shots, b => Assert.Equal(("Focus Shot Pool", 1.5f), (b.transform.parent.name, b.damage)));

        // Held left, it stops at the screen's edge (the view is 6.4 units wide).
        Hold(KeyCode.LeftArrow, 3f);
        Assert.InRange(player.transform.position.x, -3.2f, -3.1f);
    }

    [Fact]
    public void EachSpecialSpendsItsOwnEnergyOnlyWhenUsed()
    {
        TestWorld.Start();
        Player player = Ship();
        Image cells = Object.FindObjectOfType<EnergyBarUI>().cells;
        Enemy enemy = Target(player.transform.position + new Vector3(0, 0.8f), 100f);

        // Charge shot (grey): let go before it is charged and it is dropped for free; charged, it fires for 10.
        Hold(KeyCode.X, 0.5f);
        Assert.Null(Object.FindObjectOfType<ChargeShot>());
        Assert.Equal(100f, player.energy);
        Hold(KeyCode.X, 1.2f);
        Assert.Equal(90f, player.energy);
        Assert.Equal(0.9f, cells.fillAmount, 3);
        Assert.True(Engine.RunUntil(() => enemy.health <= 93f, 0.5f));

        // Drones (green): each press turns on one drone for 25 until both are out; a third press costs nothing.
        PlayerDronesManager drones = Object.FindObjectOfType<PlayerDronesManager>();
        Play.Press(KeyCode.Q);
        for (int i = 0; i < 3; i++)
        {
            Play.Press(KeyCode.X);
        }
        Assert.Equal(2, Object.FindObjectsOfType<PlayerDrone>().Length);
        Assert.Equal(50f, player.GetDroneEnergy());
        Assert.Equal(0.5f, cells.fillAmount, 3);
        // They shoot with the ship, at an enemy in their range off the ship's line.
        Enemy aside = Target(player.transform.position + new Vector3(0.4f, 0.5f), 100f);
        Hold(KeyCode.Z, 0.5f);
        Assert.Contains(Object.FindObjectsOfType<PlayerDroneBullet>(), b => b.target == aside.transform);
        Assert.True(Engine.RunUntil(() => aside.health <= 95f, 0.5f));

        // Honing missile (red): 15 a beam; with less energy than that, nothing is launched.
        Play.Press(KeyCode.Q);
        Play.Press(KeyCode.X);
        Assert.Equal(85f, player.honingEnergy);
        Assert.Equal(0.85f, cells.fillAmount, 3);
        Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<Laser>().Length == 8, 0.5f));
        player.honingEnergy = 10f;
        Play.Press(KeyCode.X);
        Assert.Equal(10f, player.honingEnergy);
        Assert.Empty(Object.FindObjectsOfType<HoningBeam>());
        Assert.Equal(90f, player.energy);
    }

    [Fact]
    public void AHoningBeamThatHitsBeforeItBurstsLaunchesNoMissiles()
    {
        TestWorld.Start();
        Player player = Ship();
        Enemy enemy = Target(player.transform.position + new Vector3(0, 0.15f), 100f);
        Play.Press(KeyCode.Q);
        Play.Press(KeyCode.Q);
        Play.Press(KeyCode.X);
        Assert.Equal(99f, enemy.health);
        Assert.Empty(Object.FindObjectsOfType<Laser>());
        Assert.Empty(Object.FindObjectsOfType<HoningBeam>());
    }

    [Fact]
    public void ACurvedBulletFollowsItsCurveFromWhereItIsFiredAndAMirroredOneTheOtherWay()
    {
        TestWorld.Start();
        foreach (bool mirror in new[] { false, true })
        {
            GameObject prefab = Prefabs.Make<PlayerBullet>("Curved Shot", null, b =>
            {
                b.useAnimationCurve = true;
                b.mirrorOnX = mirror;
                b.animationCurve = Prefabs.Curve((0, 0, 0, 0), (0.5f, 1, 0, 0));
            }, typeof(Rigidbody2D), typeof(BoxCollider2D)).gameObject;
            GameObject shot = Object.Instantiate(prefab, new Vector3(2f, 0), Quaternion.identity);
            Engine.Run(1f);
            Assert.Equal(mirror ? 1f : 3f, shot.transform.position.x, 3);
        }
    }

    [Fact]
    public void AWarpDashNeedsMovementAndAFullMeterDodgesHitsAndReachesTheTutorial()
    {
        TestWorld.Start();
        Scenes.RegisterAll();
        SceneManager.LoadScene("Tutorial");
        Engine.Run(0.5f);
        Player player = Object.FindObjectOfType<Player>();
        Tutorial tutorial = Object.FindObjectOfType<Tutorial>();
        var warped = typeof(Tutorial).GetField("warpDashSuccess", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Image meter = Object.FindObjectOfType<EnergyBarUI>().warpMeter;
        Vector3 start = player.transform.position;

        // Standing still, warp does nothing.
        Play.Press(KeyCode.C);
        Assert.Equal(start, player.transform.position);
        Assert.False((bool)warped.GetValue(tutorial));
        Assert.Equal(1f, meter.fillAmount);

        // Moving left, it dashes 0.6 in 0.1 s (then 0.15 more at normal speed); a hit meanwhile costs nothing.
        Input.SetKey(KeyCode.LeftArrow, true);
        Input.SetKey(KeyCode.C, true);
        Engine.Step();
        player.gameObject.SendMessage("Damage");
        Engine.Run(0.2f);
        Input.SetKey(KeyCode.C, false);
        Assert.Equal(3, player.lives);
        Assert.InRange(start.x - player.transform.position.x, 0.7f, 0.8f);
        Assert.True((bool)warped.GetValue(tutorial));

        // The meter refills over a second; until then a second warp is refused.
        Assert.InRange(meter.fillAmount, 0.05f, 0.3f);
        float x = player.transform.position.x;
        Play.Press(KeyCode.C);
        Assert.InRange(x - player.transform.position.x, 0.45f, 0.55f);
        Input.SetKey(KeyCode.LeftArrow, false);
    }

    [Fact]
    public void AHitCostsALifeThenTheShipFlashesAndCannotBeHurtForTwoSeconds()
    {
        TestWorld.Start();
        Player player = Ship();
        SpriteRenderer sprite = player.GetComponent<SpriteRenderer>();
        Text lives = GameObject.Find("Lives").GetComponent<Text>();

        player.gameObject.SendMessage("Damage");
        Assert.Equal(2, player.lives);
        Assert.Equal("2", lives.text);
        Assert.False(player.GetIsReady());

        // Blinking: hidden half the time; hits in the meantime cost nothing.
        int hidden = 0;
        for (int i = 0; i < 100; i++)
        {
            Engine.Step();
            hidden += sprite.enabled ? 0 : 1;
            player.gameObject.SendMessage("Damage");
        }
        Assert.InRange(hidden, 40, 60);
        Assert.Equal(2, player.lives);

        Engine.Run(player.invulnerableTime - 100 * Engine.FrameTime + 0.1f);
        Assert.True(sprite.enabled);
        Assert.True(player.GetIsReady());
        player.gameObject.SendMessage("Damage");
        Assert.Equal(1, player.lives);
        Assert.False(player.GetIsDead());
    }
}
