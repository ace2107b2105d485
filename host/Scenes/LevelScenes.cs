// The level scenes LevelLoader loads additively into "Main": LevelManager (difficulty curve, mid-boss, bosses)
// and WaveManager (easy, medium, hard and mid-boss enemy groups built from enemy prefabs).
using System.Collections.Generic;
using UnityEngine;

public static class LevelScenes
{
    public static readonly string[] Levels = { "Level 1", "Level 2", "Level 3" };

    public static void Build(string name)
    {
        int number = System.Array.IndexOf(Levels, name) + 1;

        WaveManager waves = Prefabs.Add<WaveManager>(new GameObject("Wave Manager"));
        waves._temporaryLevelBGM = new GameObject("Temporary Level BGM").AddComponent<AudioSource>();
        waves.easyGroups = new List<EnemyGroup> { Group("Easy Spearheads", 2f, Row(3, 0.5f)), Group("Easy Bats", 2f, Row(2, 0.8f, "bat")) };
        waves.mediumGroups = new List<EnemyGroup> { Group("Medium Spearheads", 2f, Row(5, 0.4f), Row(4, 0.5f)) };
        waves.hardGroups = new List<EnemyGroup> { Group("Hard Mix", 2f, Row(6, 0.35f), Row(3, 0.8f, "bat")) };
        waves.midBosses = new List<EnemyGroup> { BossGroup("Mid-Boss", MidBossDifficulty.Medium) };
        waves.level1Groups = new List<EnemyGroup>();

        // Waves 0..n-1 read (easy, medium, hard) counts from the curve; it steepens with the level.
        GameObject managerObject = new GameObject($"Level {number} Manager");
        LevelManager level = Prefabs.Add<LevelManager>(managerObject);
        level.difficultyCurve = Prefabs.Curve(
            (0, 1, 0, 0),
            (2, 2, number - 1, 0),
            (4, 2, 1, number - 1),
            (5, 1, 1, 1));
        Prefabs.Set(level, "_levelNumber", number);
        Prefabs.Set(level, "_midBossIndex", 2);
        Prefabs.Set(level, "_bosses", new List<EnemyGroup> { BossGroup("Level Boss", MidBossDifficulty.Hard) });
        Prefabs.Set(level, "_levelAudio", managerObject.AddComponent<AudioSource>());
    }

    /// <summary>A row of enemies across the top, for a sub-group.</summary>
    static (string kind, Vector3[] at) Row(int count, float spacing, string kind = "spearhead")
    {
        var at = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            at[i] = new Vector3((i - (count - 1) / 2f) * spacing, 1.2f);
        }
        return (kind, at);
    }

    /// <summary>An EnemyGroup prefab: one EnemySubGroup child per row, its enemies below it, hidden until their turn.</summary>
    static EnemyGroup Group(string name, float delay, params (string kind, Vector3[] at)[] rows)
    {
        EnemyGroup group = Prefabs.Make<EnemyGroup>(name, null, g => g.delay = delay);
        for (int r = 0; r < rows.Length; r++)
        {
            EnemySubGroup sub = Prefabs.Add<EnemySubGroup>(Prefabs.Child(group.gameObject, "Sub Group " + r, Vector3.zero));
            sub.delay = 1.5f;
            foreach (Vector3 at in rows[r].at)
            {
                EnemyAt(sub.gameObject, rows[r].kind, at);
            }
        }
        return group;
    }

    static EnemyGroup BossGroup(string name, MidBossDifficulty difficulty)
    {
        EnemyGroup group = Prefabs.Make<EnemyGroup>(name, null, g => g.delay = 1f);
        group.isBossGroup = true;
        EnemySubGroup sub = Prefabs.Add<EnemySubGroup>(Prefabs.Child(group.gameObject, "Sub Group", Vector3.zero));
        MidBoss boss = Prefabs.Child<MidBoss>(sub.gameObject, name, new Vector3(0, 0.8f), null, typeof(BoxCollider2D));
        boss.gameObject.tag = Enemy.ENEMY_TAG;
        Prefabs.Set(boss, "_midBossDifficulty", difficulty);
        Drops(boss);
        return group;
    }

    static Enemy EnemyAt(GameObject parent, string kind, Vector3 at)
    {
        Enemy enemy;
        if (kind == "bat")
        {
            Bat bat = Prefabs.Child<Bat>(parent, "Bat", at);
            bat.score = 100;
            enemy = bat;
        }
        else
        {
            Spearhead spearhead = Prefabs.Child<Spearhead>(parent, "Spearhead", at);
            spearhead.shotLeft = Prefabs.Add<UbhShotCtrl>(Prefabs.Child(spearhead.gameObject, "Shot Left", new Vector3(-0.05f, 0)));
            spearhead.shotRight = Prefabs.Add<UbhShotCtrl>(Prefabs.Child(spearhead.gameObject, "Shot Right", new Vector3(0.05f, 0)));
            enemy = spearhead;
        }
        enemy.gameObject.tag = Enemy.ENEMY_TAG;
        Drops(enemy);
        return enemy;
    }

    /// <summary>The energy drop an enemy leaves (GenericPickup on a child, as Enemy.HandleWeaponPickups reads it).</summary>
    static void Drops(Enemy enemy)
    {
        enemy.smallEnergyPickup = Pickup();
    }

    static GameObject pickup;

    public static GameObject Pickup()
    {
        if (pickup == null)
        {
            // The pickup sits on a child (it destroys its parent); a second renderer shows red or green.
            GameObject root = Engine.CreatePrefab("Small Energy Pickup");
            GenericPickup generic = Prefabs.Child<GenericPickup>(root, "Pickup", Vector3.zero, null,
                typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CircleCollider2D), typeof(AudioSource));
            generic.GetComponent<Rigidbody2D>().gravityScale = 0;
            generic.GetComponent<CircleCollider2D>().isTrigger = true;
            generic.grey = new Color(0.7f, 0.7f, 0.7f, 1);
            generic.red = new Color(1, 0.3f, 0.3f, 1);
            generic.green = new Color(0.4f, 1, 0.4f, 1);
            generic.color = generic.grey;
            generic.willDespawn = true;
            Prefabs.Child(generic.gameObject, "Glow", Vector3.zero).AddComponent<SpriteRenderer>();
            generic.trail = Prefabs.Make<SpriteTrail>("Pickup Trail").gameObject;
            pickup = root;
        }
        return pickup;
    }
}
