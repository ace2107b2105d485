// DeathComet: BossManager's slot holds the DeathCometManager, which lets the comet fly in (a DeathComet with
// realDeathComet set) and that one drops the real comet: skulls, bullet patterns, tentacles and spearheads, then the
// human face with the torso, the gun, the crosses and the swords that knock its head back.
using System.Collections.Generic;
using UnityEngine;

public static partial class Bosses
{
    static GameObject BuildDeathComet()
    {
        DeathCometManager manager = Prefabs.Add<DeathCometManager>(Engine.CreatePrefab("DeathCometManager"));
        manager.deathComet = DeathCometFlyIn(DeathCometReal());
        return manager.gameObject;
    }

    /// <summary>The comet flying in from the corner: shakes the screen, then drops the real one.</summary>
    static GameObject DeathCometFlyIn(GameObject real)
    {
        DeathComet flyIn = Prefabs.Make<DeathComet>("DeathComet Fly In", null, null, typeof(ParticleSystem));
        flyIn.bossName = "DEATH COMET";
        flyIn.realDeathComet = real;
        // It is art passing by: nothing hits it.
        flyIn.GetComponent<CircleCollider2D>().enabled = false;
        flyIn.enableColliderOnVisible = false;
        for (int i = 0; i < 3; i++)
        {
            flyIn.gameObject.AddComponent<AudioSource>();
        }
        return flyIn.gameObject;
    }

    static GameObject DeathCometReal()
    {
        DeathComet comet = Boss<DeathComet>("DeathComet", "DEATH COMET", 300, typeof(CircleCollider2D), typeof(ParticleSystem));
        GameObject go = comet.gameObject;
        comet.score = 1500;
        comet.dropRate = 100;
        comet.audioClip = AudioClip.Create("Death Comet Theme", 120f);
        // Fly in, human face, move (the indices the script plays).
        for (int i = 0; i < 3; i++)
        {
            go.AddComponent<AudioSource>();
        }
        comet.enableColliderOnVisible = false;
        comet.deathCometEyes = Part(go, "Eyes").GetComponent<SpriteRenderer>();
        comet.deathCometEyes.enabled = false;
        GameObject torso = Part(go, "Torso");
        torso.transform.localPosition = new Vector3(0, -0.8f);
        torso.AddComponent<ParticleSystem>();
        torso.AddComponent<DeathCometTorso>();
        comet.torso = torso.GetComponent<SpriteRenderer>();
        comet.torso.enabled = false;
        comet.ubhShots = new List<UbhShotCtrl>
        {
            Shot(go, "Random Shot", 0.5f, 12, typeof(UbhRandomShot)),
            Shot(go, "Sine Shot", 0.5f, 6, typeof(UbhSinWaveBulletNwayShot)),
            Shot(go, "Lock On Shot", 0.5f, 4, typeof(UbhLinearLockOnShot)),
        };
        comet.headShot = Shot(go, "Head Shot", 0.3f, 10, typeof(UbhRandomShot));

        Skull skull = Prefabs.Make<Skull>("Skull", Enemy.ENEMY_TAG, s => s.enableColliderOnVisible = false, typeof(ParticleSystem));
        skull.GetComponent<CircleCollider2D>().enabled = false;
        skull.ubhShotCtrl = Shot(skull.gameObject, "Skull Shot", 0.2f, 3, typeof(UbhRandomShot));
        Drops(skull);
        Enemies.Layer(skull.gameObject, Enemies.EnemyLayer);
        comet.skull = skull.gameObject;
        comet.tentacle = Enemies.Tentacle("Tentacle", -1);
        comet.tentacleAbove = Enemies.Tentacle("Tentacle Above", 2);
        comet.spearhead = Enemies.Get("Spearhead");
        comet.humanFace = Prefabs.Make<OneOffSprite>("Human Face", null, f => f.lifetime = 0.9f).gameObject;

        PsychedelicManager psychedelic = Prefabs.Make<PsychedelicManager>("Psychedelic Particles");
        psychedelic.particleSystems = new List<ParticleSystem>();
        for (int i = 0; i < 2; i++)
        {
            // Each background is a particle system with its renderer; the manager plays them in turn.
            ParticleSystem particles = Particles(psychedelic.gameObject, "Background " + i);
            ParticleSystem.MainModule main = particles.main;
            main.playOnAwake = false;
            particles.gameObject.AddComponent<SpriteRenderer>();
            psychedelic.particleSystems.Add(particles);
        }
        comet.psychedelicParticleManager = psychedelic.gameObject;

        DeathCometGun gun = Prefabs.Make<DeathCometGun>("Death Comet Gun", null, null, typeof(ParticleSystem), typeof(AudioSource));
        gun.gunFlash = Prefabs.Make<OneOffSprite>("Gun Flash", null, f => f.lifetime = 0.2f).gameObject;
        DeathCometGunBullet gunBullet = Prefabs.Make<DeathCometGunBullet>("Death Comet Gun Bullet", null, b => b.force = 200f,
            typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(DamageArea));
        gunBullet.GetComponent<Rigidbody2D>().gravityScale = 0;
        gunBullet.GetComponent<CircleCollider2D>().isTrigger = true;
        gun.deathCometGunBullet = gunBullet.gameObject;
        gun.deathCometBulletParticle = Particles(gun.gameObject, "Bullet Particles");
        comet.deathCometGun = gun.gameObject;

        DeathCometCross cross = Prefabs.Make<DeathCometCross>("Death Comet Cross", null, null, typeof(ParticleSystem));
        cross.sword = SwordProjectile("Cross Sword", false);
        comet.cross = cross.gameObject;
        comet.deathCometSword = Prefabs.Make<DeathCometSword>("Death Comet Sword", null, null, typeof(ParticleSystem), typeof(AudioSource)).gameObject;
        comet.deathCometTinySword = SwordProjectile("Tiny Sword", true);
        comet.tinySwordSpawnPoints = new List<Vector3>();
        for (int i = 0; i < 8; i++)
        {
            comet.tinySwordSpawnPoints.Add(new Vector3((float)System.Math.Cos(i * System.Math.PI / 4), (float)System.Math.Sin(i * System.Math.PI / 4)) * 0.35f);
        }
        AutoFill(comet);
        // The real comet does not fly in.
        comet.realDeathComet = null;
        Enemies.Layer(go, Enemies.EnemyLayer);
        return go;
    }

    /// <summary>A thrown sword trailing bullets; a tiny one waits for its launch.</summary>
    static GameObject SwordProjectile(string name, bool tiny)
    {
        DeathCometSwordProjectile sword = Prefabs.Make<DeathCometSwordProjectile>(name, null, s =>
        {
            s.tinySword = tiny;
            s.force = 60f;
        }, typeof(Rigidbody2D), typeof(CircleCollider2D));
        sword.GetComponent<Rigidbody2D>().gravityScale = 0;
        sword.GetComponent<CircleCollider2D>().isTrigger = true;
        // Spawn and flight sounds.
        sword.gameObject.AddComponent<AudioSource>();
        sword.gameObject.AddComponent<AudioSource>();
        Shot(sword.gameObject, "Sword Bullet Trail", 0.1f, 2, typeof(UbhRandomShot));
        return sword.gameObject;
    }
}
