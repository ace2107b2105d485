/*
 * Drives a segmented boss body whose health is held by a separate hive object. Start spawns a
 * chain of segments, each linked to the one before it and starting from this object, then shows
 * them one at a time, turns on their colliders and starts a firing loop that runs while the hive
 * is in phase 2. Update releases one segment each time the hive's health drops another step.
 * Damage passes every hit to the hive and, once the hive is dead, explodes the body and all
 * segments.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Buggo : Enemy
{
    public TheHive theHive;
    public GameObject parent;
    public GameObject buggoSegment;
    public GameObject attackPoint;
    public float movementSpeed = 0.5f;
    public int numberOfSegmentsToSpawn = 24;
    public int numberOfDetachableSegments = 20;
    public int segmentsLeftToDetach;
    public float lastSegmentReleaseHealth;
    public float segmentHealthDecrement;

    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private List<BuggoSegment> segments;
    private GameObject camera;
    private GameObject attackPointObj;

    public Buggo()
    {
        this.health = 240;
        this.isDead = false;
    }

    private IEnumerator Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        segmentsLeftToDetach = numberOfDetachableSegments;
        // Integer division: 24 segments give a 10-point step, 25 would give 9, and 0 throws. The
        // first release threshold is 240 - 10 = 230.
        segmentHealthDecrement = 240 / numberOfSegmentsToSpawn;
        lastSegmentReleaseHealth = 240 - segmentHealthDecrement;
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        yield return StartCoroutine(SpawnSegments());
        // WaitUntil checks this each frame and lowers the speed by 0.02 until it is at or below 3,
        // so the default 0.5 ends at 0.48.
        yield return new WaitUntil(() =>
        {
            movementSpeed -= 0.02f;
            return movementSpeed <= 3f;
        });
    }

    private IEnumerator SpawnSegments()
    {
        attackPointObj = Instantiate(attackPoint, Vector3.zero, Quaternion.identity);
        GameObject parentObject = gameObject;
        for (var i = 0; i < numberOfSegmentsToSpawn; i++)
        {
            var segmentObj = Instantiate(buggoSegment, transform.position, Quaternion.identity).GetComponent<BuggoSegment>();
            segmentObj.gameObject.transform.parent = gameObject.transform.parent;
            segmentObj.parent = parentObject;
            segmentObj.buggo = this;
            segmentObj.centerPoint = attackPointObj;
            parentObject = segmentObj.gameObject;
        }

        segments = parent.GetComponentsInChildren<BuggoSegment>().ToList();

        foreach (var segment in segments)
        {
            // Segments appear strictly one after another, and colliders are enabled only after the
            // last one has appeared.
            yield return segment.Appear(0.1f);
        }

        foreach (var segment in segments)
        {
            segment.circle.enabled = true;
        }

        StartCoroutine(ActivateSideShot());
    }

    private IEnumerator ActivateSideShot()
    {
        // Reverses the shared list in place, so detaching, exploding and shooting all use the
        // reversed order from here on.
        segments.Reverse();
        while (theHive.currentPhase == 2)
        {
            foreach (var segment in segments)
            {
                if (segment && !segment.detached)
                {
                    segment.sideShot.StartShotRoutine();
                }
                // The wait runs even for destroyed or detached segments, so a sweep over 24 slots
                // takes about 0.6 s.
                yield return new WaitForSeconds(0.025f);
            }

            if (theHive.currentPhase == 2)
            {
                yield return StartCoroutine(FireCenterShot(4f));
            }
        }
    }

    private IEnumerator FireCenterShot(float waitTime)
    {
        foreach (var segment in segments)
        {
            if (segment && segment.armor > 0 && !segment.detached)
            {
                segment.centerShot.StartShotRoutine();
            }
        }
        yield return new WaitForSeconds(waitTime);
    }
    
    public void DeactivateSideShot()
    {
        foreach (var segment in segments)
        {
            segment.sideShot.StopShotRoutine();
        }
    }

    /// <summary>
    /// Builds two mirrored sets of three Bezier points, one ending at (0, -y) and one at (0, y);
    /// Move passes 3.2 and 1.4 instead of these defaults.
    /// </summary>
    private List<List<Vector2>> InitializeMovementPaths(float x = 1.15f, float y = 2.4f)
    {
        var movementPaths = new List<List<Vector2>>();
        movementPaths.Add(GetInitializedListOfVector2s(new Vector2(x, y), new Vector2(x, -y), new Vector2(0, -y)));
        movementPaths.Add(GetInitializedListOfVector2s(new Vector2(-x, -y), new Vector2(-x, y), new Vector2(0, y)));
        return movementPaths;
    }

    private List<Vector2> GetInitializedListOfVector2s(Vector2 a, Vector2 b, Vector2 c)
    {
        var movementPath = new List<Vector2>();
        movementPath.Add(a);
        movementPath.Add(b);
        movementPath.Add(c);
        return movementPath;
    }

    public IEnumerator Move()
    {
        float startX = 3.2f;
        float startY = 1.4f;
        var movementPaths = InitializeMovementPaths(startX, startY);
        while (!isDead)
        {
            foreach (var paths in movementPaths)
            {
                Vector2 origin = transform.position;
                float t = 0.0f;
                // t stops at 0.9, so each leg ends short of its last point and the next leg starts
                // from there.
                while (t <= .9f && !isDead)
                {
                    while (GameIsPaused())
                    {
                        yield return null;
                    }

                    // This is recomputed each frame, so the 1.1 or 0.9 factor below never
                    // compounds. With movementSpeed 0.48, t gains 0.048 per second, so a leg lasts
                    // about 0.9 / 0.048 = 18.75 s, or roughly 17 to 21 s with the factor.
                    float speed = movementSpeed/10;
                    float frameRefreshRate = movementSpeed / 60;

                    Vector3 lastPosition = transform.position;

                    Vector3 moveHere = BezierCurveManager.HandleBezierCurveMovement(origin, paths[0], paths[1], paths[2], t);
                    this.transform.LookAt2D(moveHere);
                    transform.position = moveHere;

                    speed *= (Vector3.Magnitude(transform.position - lastPosition) < frameRefreshRate) ? 1.1f : 0.9f;
                    t += speed * Time.deltaTime;
                    yield return null;
                }
            }
        }
    } 
    
    public IEnumerator ExplodeAllSegments()
    {
        // Destroyed segments are skipped with no delay. The 0.0075 s wait is shorter than a frame
        // at common frame rates, so explosions go off about one per frame.
        foreach (var segment in segments)
        {
            if (segment)
            {
                segment.ExplodeAndDestroy();
                yield return new WaitForSeconds(0.0075f);
            }
        }        
    }

    private void DetatchSegment(int index)
    {
        StartCoroutine(segments[index].DetachAndFlyTowardsPlayer());
    }

    private IEnumerator MoveToPoint(Vector3 destination, float speed = 0.00005f)
    {
        transform.LookAt2D(destination);
        for (float t = 0; BezierCurveManager.GetAbsoluteDistanceBetweenPoints(transform.position, destination) > 1; t += speed)
        {
            while (GameIsPaused())
            {
                yield return null;
            }

            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, t);
            yield return null;
        }

        yield return null;
    }

    private void Update()
    {
        if (!isDead)
        {
            // At most one segment is released per frame. With a 10-point step the thresholds are
            // 230, 220 … 40, so the 20th release happens below 40. A hit that crosses several
            // thresholds releases one segment on each following frame.
            if (theHive.health < lastSegmentReleaseHealth && segmentsLeftToDetach > 0)
            {
                lastSegmentReleaseHealth -= segmentHealthDecrement;
                DetatchSegment(numberOfDetachableSegments - segmentsLeftToDetach);
                segmentsLeftToDetach--;
            }
        }
    }

    public override void Damage(float damage)
    {
        // All damage goes to the hive, and this object keeps no health of its own.
        theHive.Damage(damage);

        PlayEnemyHitSound();

        if (!theHive.isDead)
        {
            StartCoroutine(Flash());
        }
        else if (!isDead)
        {
            isDead = true;
            StartCoroutine(ExplodeAllSegments());
            StartCoroutine(theHive.Death(transform.position));
            var explosionManager = FindObjectOfType<ExplosionManager>();
            explosionManager.SpawnExplosion(transform.position, 15, 0.2f, sr.material.GetColor("_FlashColor"));
            explosionManager.SpawnExplosion(transform.position, 15, 0.4f, sr.material.GetColor("_FlashColor"));
            explosionManager.SpawnExplosion(transform.position, 15, 0.7f, sr.material.GetColor("_FlashColor"));
            sr.enabled = false;
        }
    }

    private IEnumerator Flash()
    {
        for (var i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(.035f);
        }
    }
}
