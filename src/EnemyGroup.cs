/*
 * Spawns one wave's sub-groups and reports when all of its enemies are gone. Awake orders the
 * child EnemySubGroups and starts a coroutine that activates them one after another, each followed
 * by its own delay. Meanwhile Start fills an ObservableList with every enemy and polls until none
 * is alive. Callback then waits delay and invokes onEnd, and the object destroys itself: at once
 * when there is a bonus, or one second later when there is none. LevelManager waits on that
 * destruction before starting its next wave.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CandyCoded;
using UnityEngine;
using UnityEngine.Events;

public class EnemyGroup : MonoBehaviour
{
    /// <summary>
    /// Holds every enemy of the group, including ones not yet activated; EnemiesAreDead prunes
    /// destroyed entries.
    /// </summary>
    private readonly ObservableList<Enemy> _enemies = new ObservableList<Enemy>();

    private List<EnemySubGroup> _shuffledEnemySubGroups = new List<EnemySubGroup>();
    private List<EnemySubGroup> _enemySubGroups = new List<EnemySubGroup>();

    [SerializeField]
    private EnemyGroupDifficulty _enemyGroupDifficulty;

    public float delay;
    public UnityEvent onSpawn;
    public UnityEvent onEnd;
    public bool isTransitionGroup;
    public float transitionDelay;

    public bool randomizeGroup;

    public bool fadeOutMusicOnStart;

    public bool isBossGroup;

    // How much bonus score you get for killing all enemies in this group
    public int bonusScore;
    
    /// <summary>
    /// Enemy count captured when a bonus is in play; currentEnemyCount counts removals from
    /// _enemies against it.
    /// </summary>
    private int ogEnemyCount;

    private int currentEnemyCount;

    private LevelManager _levelManager;

    private float _sinceEnemyGroupStart;

    private void Awake()
    {
        _levelManager = FindObjectOfType<LevelManager>();
        
        _ = isTransitionGroup;
        _ = fadeOutMusicOnStart;
        _ = bonusScore;
        
        _enemySubGroups = GetComponentsInChildren<EnemySubGroup>().ToList();

        // When randomized, sub-groups with zero or negative delay are left out of the shuffle and
        // activated first; those with a positive delay follow in shuffled order.
        if (randomizeGroup && _enemySubGroups.Any())
        {
            _shuffledEnemySubGroups = new List<EnemySubGroup>(_enemySubGroups);

            _enemySubGroups = _enemySubGroups.Where(enemySubGroup => enemySubGroup.delay <= 0f).ToList();
            _shuffledEnemySubGroups = _shuffledEnemySubGroups.Where(enemySubGroup => enemySubGroup.delay > 0f).ToList();

            _shuffledEnemySubGroups = _shuffledEnemySubGroups.Shuffle().ToList();

            // Example: delays 0, 2 and 3 put the delay-0 sub-group first, then the other two in
            // random order.
            StartCoroutine(ParseEnemySubGroups(_enemySubGroups.Concat(_shuffledEnemySubGroups).ToList()));
        }
        else
        {
            if (_enemySubGroups.Any())
            {
                StartCoroutine(ParseEnemySubGroups(_enemySubGroups));
            }
        }
    }
    
    private IEnumerator ParseEnemySubGroups(List<EnemySubGroup> enemySubGroups)
    {
        // Waiting one frame lets Start collect the enemies before any sub-group is switched on.
        yield return null;
        foreach (var enemySubGroup in enemySubGroups)
        {
            yield return StartCoroutine(enemySubGroup.ActivateEnemySubGroup());
            _sinceEnemyGroupStart += enemySubGroup.delay;
            yield return new WaitForSeconds(enemySubGroup.delay);
        }
    }

    private void EnableAndDisableSceneryObjects(List<GameObject> objectList, bool setActive)
    {
        objectList.ForEach(objectToChange => { objectToChange.SetActive(setActive); });
    }

    private bool EnemiesAreDead()
    {
        bool results = true;

        // Destroyed enemies compare equal to null in Unity; removing them through the
        // ObservableList is what feeds RemoveEvent when Start has subscribed it.
        _enemies.ToList().Where(e => e == null).ToList().ForEach(enemy => { _enemies.Remove(enemy); });

        _enemies.ToList().ForEach(enemy =>
        {
            if (results && enemy != null)
            {
                results = false;
            }
        });

        // GetComponentInChildren skips inactive objects, so enemies not yet activated are covered
        // only by the list check.
        return results && GetComponentInChildren<Enemy>() == null;
    }

    private void IncrementEnemyKillCount(Enemy enemy)
    {
        currentEnemyCount++;
        
        int currentPercentage = currentEnemyCount;
        int max = ogEnemyCount;
    }

    private IEnumerator Start()
    {
        onSpawn.Invoke();

        if (randomizeGroup)
        {
            // Shuffled sub-groups are listed first here, the reverse of the activation order; the
            // death check only asks whether any entry is still alive.
            _shuffledEnemySubGroups.ForEach(subGroup =>
            {
                _enemies.AddRange(subGroup.GetEnemies());
            });
            _enemySubGroups.ForEach(subGroup =>
            {
                _enemies.AddRange(subGroup.GetEnemies());
            });
        }
        else
        {
            // Without randomization every child Enemy is gathered, inactive ones included, so
            // sub-groups still waiting count as alive.
            GetComponentsInChildren<Enemy>(true).ToList().ForEach(enemy =>
            {
                _enemies.Add(enemy);
            });
        }
        
        if (bonusScore > 0)
        {
            ogEnemyCount = _enemies.Count;
            // Subscribed only when bonusScore is positive, and only after ogEnemyCount is fixed.
            _enemies.RemoveEvent += IncrementEnemyKillCount;
        }

        yield return new WaitUntil(EnemiesAreDead);
        yield return StartCoroutine(Callback());

        // With a bonus, Callback has already destroyed the group, so this branch covers only the
        // no-bonus case, which lingers one extra second.
        if (bonusScore <= 0)
        {
            yield return new WaitForSeconds(1f);
            Destroy(gameObject);
        }
    }

    public IEnumerator Callback()
    {
        // LevelManager also waits this delay between instantiating groups, so it paces both
        // spawning and ending.
        yield return new WaitForSeconds(delay);
        onEnd.Invoke();
        
        if (bonusScore > 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(transform.position, new Vector3(4.8f, 2.7f, 1f));
    }
}
