/*
 * Extends a chain of leg segments from this object's spawn point toward a destination, then fires
 * waves of shots along that chain. Stretch must run first: its Initialize step records the origin,
 * creates the pool object and spawns the first FelLeg, and the legs spawn further segments
 * themselves as the foot moves away. Each shooting coroutine collects the FelLegs under the pool,
 * starts them one after another 0.1 seconds apart, then reverses the list and sweeps back. Update
 * watches fel and, once it is null or dead, starts DestroyLegs a single time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class FelFoot : MonoBehaviour
{
    public FelLeg felLeg;
    public GameObject felBlank;

    [HideInInspector]
    public Fel fel;

    /// <summary>
    /// Passed to every segment; a leg spawns the next one only while its segmentNumber is below
    /// this, so the chain holds at most 22 legs.
    /// </summary>
    private int maxSegments = 22;

    /// <summary>
    /// Latched so the teardown coroutine starts only on the first frame fel is found missing or
    /// dead.
    /// </summary>
    private bool felIsDead;
    private Vector3 origin;
    private bool isAttacking;
    private bool isFacingRight;

    private Animator animator;
    private GameObject legObjectPool;

    void Update()
    {
        if (!felIsDead)
        {
            if (fel == null || fel.isDead)
            {
                felIsDead = true;

                StartCoroutine(DestroyLegs());
            }
        }
    }

    /// <summary>
    /// Stretch passes true for isFacingRight when the destination's x is below zero.
    /// </summary>
    private IEnumerator Initialize(bool isFacingRight)
    {
        animator = GetComponent<Animator>();
        this.isFacingRight = isFacingRight;
        origin = transform.position;
        Instantiate(felBlank, transform.position, Quaternion.identity);

        // Every leg reparents itself under this object, so the shooting and teardown methods can
        // gather the whole chain with GetComponentsInChildren.
        legObjectPool = new GameObject("FelLegObjectPool");

        // Only segment 1 is made here; its parent is the foot, so it trails the foot at 0.15 units
        // and spawns segment 2 once it is 0.35 units from the origin.
        FelLeg firstLeg = Instantiate(felLeg, transform.position, Quaternion.identity);
        firstLeg.parent = gameObject;
        firstLeg.segmentNumber = 1;
        firstLeg.maxSegments = maxSegments;
        firstLeg.Initialize(origin, legObjectPool.transform);
        firstLeg.GetComponent<FelLeg>().fel = fel;

        yield return null;
    }

    public IEnumerator Stretch(Vector3 destination)
    {
        // Waiting on Initialize guarantees animator and legObjectPool are set before moving; the
        // shooting methods read legObjectPool, so they need Stretch to have run.
        yield return StartCoroutine(Initialize(destination.x < 0));

        isAttacking = true;
        transform.LookAt2D(destination);

        // Moves until within 0.05 units of the destination, then closes via the animator.
        yield return StartCoroutine(MoveToNewPositon(destination, 0.003f));

        animator.SetBool("isClosed", true);
    }

    public IEnumerator ShootLeftOrRight()
    {
        // Each leg fires 0.875 seconds after being started, so with 22 legs a single sweep takes
        // about 2.2 seconds to reach the last one.
        List<FelLeg> legs = legObjectPool.GetComponentsInChildren<FelLeg>().ToList();
        
        if (isFacingRight)
        {
            yield return StartCoroutine(TraverseAndShootRight(legs));
            legs.Reverse();
            yield return StartCoroutine(TraverseAndShootRight(legs));
        }
        else
        {
            yield return StartCoroutine(TraverseAndShootLeft(legs));
            legs.Reverse();
            yield return StartCoroutine(TraverseAndShootLeft(legs));
        }
    }

    /// <summary>
    /// Each of the n iterations is a round trip, so n of 2 gives four sweeps.
    /// </summary>
    public IEnumerator ShootAtPlayer(int n)
    {
        List<FelLeg> legs = legObjectPool.GetComponentsInChildren<FelLeg>().ToList();

        for (int i = 0; i < n; i++)
        {
            yield return StartCoroutine(TraverseAndShootAtPlayer(legs));
            legs.Reverse();
            yield return StartCoroutine(TraverseAndShootAtPlayer(legs));
        }
    }

    public IEnumerator ShootRandomLeftOrRight(int n)
    {
        List<FelLeg> legs = legObjectPool.GetComponentsInChildren<FelLeg>().ToList();

        for (int i = 0; i < n; i ++)
        {
            if (isFacingRight)
            {
                yield return StartCoroutine(TraverseAndShootRandomShotRight(legs));
                legs.Reverse();
                yield return StartCoroutine(TraverseAndShootRandomShotRight(legs));
            }
            else
            {
                yield return StartCoroutine(TraverseAndShootRandomShotLeft(legs));
                legs.Reverse();
                yield return StartCoroutine(TraverseAndShootRandomShotLeft(legs));
            }
        }
    }

    /// <summary>
    /// The leg's coroutine is started without waiting on it, so the legs fire as a staggered wave
    /// 0.1 seconds apart.
    /// </summary>
    private IEnumerator TraverseAndShootRight(List<FelLeg> legs)
    {
        foreach (var leg in legs)
        {
            StartCoroutine(leg.StartShootingRight());
            yield return new WaitForSeconds(0.1f);
        }
    }
    private IEnumerator TraverseAndShootLeft(List<FelLeg> legs)
    {
        foreach (var leg in legs)
        {
            StartCoroutine(leg.StartShootingLeft());
            yield return new WaitForSeconds(0.1f);
        }
    }
    
    private IEnumerator TraverseAndShootAtPlayer(List<FelLeg> legs)
    {
        foreach (var leg in legs)
        {
            StartCoroutine(leg.StartShootingAtPlayer());
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator TraverseAndShootRandomShotRight(List<FelLeg> legs)
    {
        foreach (var leg in legs)
        {
            StartCoroutine(leg.StartRandomShotRight());
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator TraverseAndShootRandomShotLeft(List<FelLeg> legs)
    {
        foreach (var leg in legs)
        {
            StartCoroutine(leg.StartRandomShotLeft());
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void StopAttacking()
    {
        isAttacking = false;
    }

    private IEnumerator MoveToNewPositon(Vector3 destination, float increment)
    {
        // i grows by increment on each unpaused frame and is passed as the interpolation step,
        // with the current position as the start; the loop ends once the distance is 0.05 or less.
        for (float i = 0f; BezierCurveManager.GetAbsoluteDistanceBetweenPoints(transform.position, destination) > 0.05f; i += increment)
        {
            // Pausing holds both the position and i, so movement resumes where it stopped.
            while (SuperAlveviaUtils.GameIsPaused())
                yield return null;

            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, i);
            yield return null;
        }
    }

    public IEnumerator DestroyLegs()
    {
        List<FelLeg> legs = legObjectPool.GetComponentsInChildren<FelLeg>().ToList();

        // Yields after indices 0, 10 and 20, so 22 legs are removed over four frames instead of
        // one.
        for (int i = 0; i < legs.Count; i++)
        {
            // Each removed leg leaves a felBlank at its position.
            Instantiate(felBlank, legs[i].transform.position, Quaternion.identity);
            Destroy(legs[i].gameObject);

            if (i % 10 == 0)
            {
                yield return null;
            }
        }

        // The pool and the foot itself go last, after all legs are gone.
        Instantiate(felBlank, transform.position, Quaternion.identity);
        Destroy(legObjectPool);
        Destroy(gameObject);
    }

    private void SineMovement()
    {
        Debug.Log("hello i am moving now");

        // Per-call vertical step of at most 0.0025 units, oscillating with a period of pi seconds.
        transform.Translate(new Vector3(0, 0.0025f * Mathf.Sin(2 * Time.time), 0));
    }

    private void CircleMovement()
    {
        transform.Translate(new Vector3(0.0025f * Mathf.Cos(2 * Time.time), 0.0025f * Mathf.Sin(2 * Time.time), 0));
    }
}
