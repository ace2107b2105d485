// Vaktern's eye (VakternEye): the eye with its body, shield, lightning, particles, three forms of shots, the explosion
// shots it spreads and the orbs it rains down. A boss prefab of its own, for BossManager's Vaktern slot.
using System.Collections.Generic;
using UnityEngine;

public static partial class Bosses
{
    static GameObject BuildVakternEye()
    {
        VakternEye eye = Boss<VakternEye>("VakternEye", "VAKTERN", 150, typeof(ParticleSystem));
        GameObject go = eye.gameObject;
        // FadeIn opens the eye to hits once it is visible.
        eye.enableColliderOnVisible = false;
        eye.score = 600;
        eye.dropRate = 100;
        GameObject body = Part(go, "Body");
        eye.vakternsBodySr = body.GetComponent<SpriteRenderer>();
        eye.vakternsBodyAnimator = body.GetComponent<Animator>();
        eye.formSwitchSound = Prefabs.Child(go, "Form Switch", Vector3.zero).AddComponent<AudioSource>();
        eye.lightningParticles = Particles(go, "Lightning Particles");
        eye.circleParticles = Particles(go, "Circle Particles");
        eye.bodyParticles1 = Particles(go, "Body Particles 1");
        eye.bodyParticles2 = Particles(go, "Body Particles 2");
        eye.form1ShotCtrl = Shot(go, "Form 1 Shot", 0.3f, 8);
        eye.form2ShotCtrl = Shot(go, "Form 2 Shot", 0.3f, 5, typeof(UbhLinearLockOnShot));
        eye.form3ShotCtrl = Shot(go, "Form 3 Shot", 0.3f, 10, typeof(UbhRandomShot));

        VakternShield shield = Prefabs.Child<VakternShield>(go, "Shield", Vector3.zero);
        shield.gameObject.tag = Enemy.ENEMY_TAG;
        shield.restoreTime = 5f;
        eye.vakternsShieldSr = shield.GetComponent<SpriteRenderer>();

        VakternLightning lightning = Prefabs.Child<VakternLightning>(go, "Lightning", Vector3.zero);
        lightning.formShocks = new List<string> { "shockLeft", "shockRight", "shockDown" };

        // Explosion shots grow, burst into a sine-wave spread, shrink; their clip's end event removes them.
        ExplosionShot explosionShot = Prefabs.Make<ExplosionShot>("Explosion Shot", null, null, typeof(UbhShotCtrl));
        UbhShotCtrl burst = explosionShot.GetComponent<UbhShotCtrl>();
        explosionShot.UbhSinWaveBulletNwayShot = Prefabs.Child(explosionShot.gameObject, "Sine Wave Shot", Vector3.zero).AddComponent<UbhSinWaveBulletNwayShot>();
        explosionShot.UbhSinWaveBulletNwayShot.m_bulletPrefab = Bullet();
        burst.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_shotObj = explosionShot.UbhSinWaveBulletNwayShot, m_afterDelay = 0.2f });
        explosionShot.GetComponent<Animator>().AddEvent("", 4.2f, "DestroyExplosionShot");
        eye.explosionShotObj = explosionShot.gameObject;
        eye.explosionShotSpawnLocations = new List<Vector2> { new Vector2(-0.6f, 0.2f), new Vector2(-0.3f, -0.3f), new Vector2(0.3f, -0.3f), new Vector2(0.6f, 0.2f) };

        // The orbs: shot down they fire at the ship; they hurt it on contact.
        VakternShot orb = Prefabs.Make<VakternShot>("Vaktern Shot", Enemy.ENEMY_TAG);
        orb.enableColliderOnVisible = false;
        orb.GetComponent<Rigidbody2D>().gravityScale = 0;
        orb.bullet = Enemies.EnemyBullet();
        orb.rotationSpeed = 90f;
        orb.deathTime = 3f;
        orb.fallSound = Prefabs.Child(orb.gameObject, "Fall Sound", Vector3.zero).AddComponent<AudioSource>();
        orb.gameObject.layer = Enemies.EnemyLayer;
        eye.vakternShotObj = orb.gameObject;
        eye.vakternShotSpawnLocations = new List<Vector2> { new Vector2(0.5f, 0.3f), new Vector2(0.9f, 0f), new Vector2(1.3f, -0.3f) };
        eye.vakternShotDropSpawnLocations = new List<Vector2> { new Vector2(0.4f, 1.6f), new Vector2(1f, 1.6f), new Vector2(1.6f, 1.6f) };

        SetLayer(go, Enemies.EnemyLayer);
        AutoFill(eye);
        return go;
    }

    static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            SetLayer(child.gameObject, layer);
        }
    }
}
