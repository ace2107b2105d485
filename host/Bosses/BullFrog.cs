// BullFrog, a level boss: its EnemyGroup prefab carries the BullFrogManager, which spawns phase 1 (two eyes) under
// itself and, once that phase dies, phase 2 (three eyes and the frown that spits bullets). Eyes, irises, pupils,
// slime and the clip events (Iris.StopSpinning, BullFrogFrown.OpenMouth, the frown's shot) as the prefabs hold them.
using UnityEngine;

public static partial class Bosses
{
    static GameObject BuildBullFrog()
    {
        // The manager comes before the group on the object, so phase 1 is in place when the group counts its enemies.
        GameObject root = Engine.CreatePrefab("BullFrog Group");
        BullFrogManager manager = Prefabs.Add<BullFrogManager>(root);
        manager.bullfrogPhase1 = BullFrogPhase<BullFrogPhase1>("BullFrog Phase 1", 150, 2);
        manager.bullfrogPhase2 = BullFrogPhase<BullFrogPhase2>("BullFrog Phase 2", 270, 3);
        EnemyGroup group = Prefabs.Add<EnemyGroup>(root);
        group.delay = 1f;
        group.isBossGroup = true;
        return root;
    }

    static GameObject BullFrogPhase<T>(string name, float health, int eyes) where T : Boss
    {
        T phase = Boss<T>(name, "BULLFROG", health);
        GameObject go = phase.gameObject;
        phase.enableColliderOnVisible = false;
        phase.GetComponent<Collider2D>().enabled = false;
        GameObject slime = Prefabs.Make<OneOffSprite>("Slime").gameObject;
        for (int i = 0; i < eyes; i++)
        {
            float x = (i - (eyes - 1) / 2f) * 0.6f;
            BullFrogEye eye = Prefabs.Child<BullFrogEye>(go, "Eye " + i, new Vector3(x, 0.7f - 0.1f * (i % 2)));
            eye.gameObject.tag = Enemy.ENEMY_TAG;
            // FadeIn opens the eye to hits once it is visible.
            eye.enableColliderOnVisible = false;
            eye.GetComponent<Collider2D>().enabled = false;
            eye.parent = go;
            eye.score = 200;
            eye.dropRate = 50;
            eye.shotDelay = 0.8f * i;
            Drops(eye);
            eye.explosions = new[] { ExplosionSprite() };
            eye.slimeParticles = new[] { slime };
            eye.slimeParticlePoints = new[]
            {
                Prefabs.Child(eye.gameObject, "Slime Point L", new Vector3(-0.1f, -0.1f)).transform,
                Prefabs.Child(eye.gameObject, "Slime Point R", new Vector3(0.1f, -0.1f)).transform,
            };
            eye.bullFrogRightEyeBlack = Prefabs.Child<BullFrogEyeBlack>(eye.gameObject, "Pupil", Vector3.zero);
            Iris iris = Prefabs.Child<Iris>(eye.gameObject, "Iris", Vector3.zero);
            iris.originTransform = Prefabs.Child(eye.gameObject, "Iris Origin", Vector3.zero).transform;
            iris.irisRandomAimingShot = Shot(iris.gameObject, "Iris Shot", 0.2f, 12, typeof(UbhRandomShot));
            // The spin clip ends itself.
            iris.GetComponent<Animator>().AddEvent("isSpinning", 1f, "StopSpinning");
            eye.iris = iris;
        }
        if (phase is BullFrogPhase2 phase2)
        {
            BullFrogFrown frown = Prefabs.Child<BullFrogFrown>(go, "Frown", new Vector3(0, 0.2f), null, typeof(UbhShotCtrl));
            UbhShotCtrl spit = frown.GetComponent<UbhShotCtrl>();
            UbhBaseShot pattern = Prefabs.Child(frown.gameObject, "Spit", Vector3.zero).AddComponent<UbhSinWaveBulletNwayShot>();
            pattern.m_bulletPrefab = Bullet();
            spit.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_shotObj = pattern, m_afterDelay = 0.3f });
            frown.shotController = spit;
            // The idle clip loops, opening the mouth once a round; the open clip spits.
            Animator animator = frown.GetComponent<Animator>();
            animator.AddEvent("", 2.5f, "OpenMouth");
            animator.AddLoop("", 4f);
            animator.AddEvent("isOpen", 0.3f, "StartShotRoutine", 0f);
            phase2.frown = frown;
        }
        Enemies.Layer(go, Enemies.EnemyLayer);
        return go;
    }
}
