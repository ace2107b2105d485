// The level scenes LevelLoader loads additively into "Main": LevelManager (difficulty curve, mid-boss, bosses)
// and WaveManager (easy, medium, hard and mid-boss enemy groups holding enemy prefabs); and the pickup prefabs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class LevelScenes
{
    public static readonly string[] Levels = { "Level 1", "Level 2", "Level 3" };

    public static void Build(string name)
    {
        int number = System.Array.IndexOf(Levels, name) + 1;

        WaveManager waves = Prefabs.Add<WaveManager>(new GameObject("Wave Manager"));
        waves._temporaryLevelBGM = new GameObject("Temporary Level BGM").AddComponent<AudioSource>();
        waves.easyGroups = new List<EnemyGroup>
        {
            Group("Easy Spearheads", 2f, false, 0, Row("Spearhead", 3, 0.5f, 1.5f), Row("Strider", 2, 1.6f, 1f)),
            Group("Easy Bats", 2f, false, 0, Row("Bat", 2, 0.8f, 1.5f), Row("Pod", 2, 2f, 1f)),
        };
        // Randomized: the delay-0 row comes first, the others in shuffled order.
        waves.mediumGroups = new List<EnemyGroup>
        {
            Group("Medium Spearheads", 2f, true, 0, Row("Spearhead", 4, 0.4f, 0f), Row("Spearhead", 3, 0.5f, 1f), Row("Bat", 2, 1f, 1f),
                Row("Cyclops3", 2, 1.2f, 1f), Row("Donut", 1, 0f, 1f), ("Brain", new[] { new Vector3(-1.2f, 0.9f) }, 1f),
                ("Healer", new[] { new Vector3(-3.4f, 0.8f) }, 1f), ("SlimeCapsuleParent", new[] { new Vector3(3.4f, 0.6f) }, 1f)),
        };
        // The spot where the Healer drops its ward.
        Prefabs.Child(waves.mediumGroups[0].gameObject, "Nibiru", new Vector3(0.6f, 0.8f));
        waves.hardGroups = new List<EnemyGroup>
        {
            // The caterpillar and the cydrills' parents count their children at Start, so these rows show at once (delay < 0).
            Group("Hard Mix", 2f, false, 1000, Row("Spearhead", 5, 0.35f, 1f), Row("Bat", 3, 0.8f, 1f),
                ("CaterpillarParent", new[] { new Vector3(2.6f, 1f) }, -1f), ("CydrillsParent", new[] { new Vector3(0, 2.2f) }, -1f)),
        };
        waves.midBosses = new List<EnemyGroup> { MidBossGroup() };
        waves.level1Groups = new List<EnemyGroup>();

        // Four waves (the curve's length, 4.5, cut to whole waves), read at 0..3: (easy, medium, hard) counts, cut to
        // whole numbers, that rise with the level.
        GameObject managerObject = new GameObject($"Level {number} Manager");
        LevelManager level = Prefabs.Add<LevelManager>(managerObject);
        level.difficultyCurve = Prefabs.Curve(
            (0, 1.5f, 0.5f, 0.5f),
            (1, 1.5f, number - 0.5f, 0.5f),
            (2, 1.5f, 1.5f, number - 0.5f),
            (3, 1.5f, 1.5f, 1.5f),
            (4.5f, 1.5f, 1.5f, 1.5f));
        Prefabs.Set(level, "_levelNumber", number);
        Prefabs.Set(level, "_midBossIndex", 2);
        // Level 1 ends with DevilsPulpit, level 2 with KnightMK1, level 3 with Triclops or BullFrog.
        string[][] bosses = { new[] { "DevilsPulpit" }, new[] { "KnightMK1" }, new[] { "Triclops", "BullFrog" } };
        Prefabs.Set(level, "_bosses", bosses[number - 1].Select(b => Bosses.Get(b).GetComponent<EnemyGroup>()).ToList());
        Prefabs.Set(level, "_levelAudio", managerObject.AddComponent<AudioSource>());
    }

    /// <summary>A row of one enemy class across the top, for a sub-group that waits delay after it.</summary>
    static (string kind, Vector3[] at, float delay) Row(string kind, int count, float spacing, float delay)
    {
        var at = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            at[i] = new Vector3((i - (count - 1) / 2f) * spacing, 1.2f);
        }
        return (kind, at, delay);
    }

    /// <summary>An EnemyGroup prefab: one EnemySubGroup child per row, the enemy prefabs nested below it.</summary>
    static EnemyGroup Group(string name, float delay, bool randomize, int bonusScore, params (string kind, Vector3[] at, float delay)[] rows)
    {
        EnemyGroup group = Prefabs.Make<EnemyGroup>(name, null, g => g.delay = delay);
        group.randomizeGroup = randomize;
        group.bonusScore = bonusScore;
        for (int r = 0; r < rows.Length; r++)
        {
            EnemySubGroup sub = Prefabs.Add<EnemySubGroup>(Prefabs.Child(group.gameObject, "Sub Group " + r, Vector3.zero));
            sub.delay = rows[r].delay;
            foreach (Vector3 at in rows[r].at)
            {
                Nest(Enemies.Get(rows[r].kind), sub.gameObject, at);
            }
        }
        return group;
    }

    /// <summary>A mid-boss group: one MidBoss of medium health.</summary>
    static EnemyGroup MidBossGroup()
    {
        EnemyGroup group = Prefabs.Make<EnemyGroup>("Mid-Boss", null, g => g.delay = 1f);
        group.isBossGroup = true;
        EnemySubGroup sub = Prefabs.Add<EnemySubGroup>(Prefabs.Child(group.gameObject, "Sub Group", Vector3.zero));
        MidBoss boss = Prefabs.Child<MidBoss>(sub.gameObject, "Mid-Boss", new Vector3(0, 0.8f), null, typeof(BoxCollider2D));
        boss.gameObject.tag = Enemy.ENEMY_TAG;
        Prefabs.Set(boss, "_midBossDifficulty", MidBossDifficulty.Medium);
        boss.smallEnergyPickup = Pickup();
        return group;
    }

    /// <summary>A prefab instance inside another prefab (Unity's nested prefab): a copy made without waking it.</summary>
    public static GameObject Nest(GameObject prefab, GameObject parent, Vector3 localPosition)
    {
        prefab.SetActive(false);
        GameObject copy = Object.Instantiate(prefab);
        prefab.SetActive(true);
        copy.name = prefab.name;
        copy.transform.SetParent(parent.transform);
        copy.transform.localPosition = localPosition;
        copy.SetActive(true);
        return copy;
    }

    static GameObject pickup;

    /// <summary>The small energy drop enemies leave: GenericPickup on a child (it destroys its parent), a glow renderer for red or green.</summary>
    public static GameObject Pickup()
    {
        if (pickup == null)
        {
            GameObject root = Engine.CreatePrefab("Small Energy Pickup");
            GenericPickup generic = Prefabs.Child<GenericPickup>(root, "Pickup", Vector3.zero, null,
                typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CircleCollider2D), typeof(AudioSource));
            generic.GetComponent<Rigidbody2D>().gravityScale = 0;
            // Its small box is the trigger it collects by (and turns off once collected); the circle it looks up is unused.
            BoxCollider2D box = generic.GetComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(0.1f, 0.1f);
            generic.GetComponent<CircleCollider2D>().enabled = false;
            generic.grey = new Color(0.7f, 0.7f, 0.7f, 1);
            generic.red = new Color(1, 0.3f, 0.3f, 1);
            generic.green = new Color(0.4f, 1, 0.4f, 1);
            generic.color = generic.grey;
            generic.floatSpeed = 1.5f;
            generic.autoMoveTowardsPlayer = true;
            generic.willDespawn = true;
            Prefabs.Child(generic.gameObject, "Glow", Vector3.zero).AddComponent<SpriteRenderer>();
            generic.trail = Prefabs.Make<SpriteTrail>("Pickup Trail").gameObject;
            pickup = root;
        }
        return pickup;
    }

    static GameObject pixel;

    /// <summary>An upgrade pixel: PXL (circle to start homing, box to collect) under its drifting PXLParent.</summary>
    public static GameObject Pixel()
    {
        if (pixel == null)
        {
            PXLParent parent = Prefabs.Make<PXLParent>("PXL Parent");
            PXL pxl = Prefabs.Child<PXL>(parent.gameObject, "PXL", Vector3.zero, null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CircleCollider2D));
            pxl.GetComponent<Rigidbody2D>().gravityScale = 0;
            pxl.GetComponent<CircleCollider2D>().isTrigger = true;
            BoxCollider2D box = pxl.GetComponent<BoxCollider2D>();
            box.size = new Vector2(0.1f, 0.1f);
            box.isTrigger = true;
            box.enabled = false;
            pixel = parent.gameObject;
        }
        return pixel;
    }
}
