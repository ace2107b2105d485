/*
 * A single segment of the chain, kept 0.15 units from its parent (the foot or the previous leg) on
 * every physics step. Once it has moved 0.35 units from the shared origin, it spawns the next
 * segment with itself as parent, until maxSegments is reached. Each shooting coroutine plays the
 * shooting trigger, waits 0.875 seconds, then starts one of five shot controllers. Legs damage
 * Player or Ally objects they touch and ignore damage to themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FelLeg : Enemy
{
    public GameObject parent;
    public FelLeg felLeg;
    public UbhShotCtrl shootRight;
    public UbhShotCtrl shootLeft;
    public UbhShotCtrl shootRandomRight;
    public UbhShotCtrl shootRandomLeft;
    public UbhShotCtrl shootAtPlayer;

    [HideInInspector]
    public Vector3 origin;
    [HideInInspector]
    public int segmentNumber;
    [HideInInspector]
    public int maxSegments;
    [HideInInspector]
    public Fel fel;

    private Transform legObjectPool;
    private Animator animator;

    /// <summary>
    /// Callers set parent, segmentNumber and maxSegments before calling this.
    /// </summary>
    public void Initialize(Vector3 origin, Transform legObjectPool)
    {
        this.origin = origin;
        this.legObjectPool = legObjectPool;

        animator = GetComponent<Animator>();

        // All legs sit as flat siblings under the pool; the chain itself lives only in the parent
        // field.
        transform.parent = legObjectPool;

        StartCoroutine(WatchDistanceBetweenOrigin());
    }

    private FelLeg SpawnNewFelLeg()
    {
        FelLeg newLeg = Instantiate(felLeg, transform.position, Quaternion.identity);
        newLeg.parent = gameObject;
        // The foot's leg is 1, so with maxSegments 22 the numbers run 1 to 22 and leg 22 spawns
        // nothing.
        newLeg.segmentNumber = segmentNumber + 1;
        newLeg.maxSegments = maxSegments;
        newLeg.Initialize(origin, legObjectPool);

        return newLeg;
    }

    private float GetDistanceFromOrigin()
    {
        return Vector3.Distance(transform.position, origin);
    }

    private IEnumerator WatchDistanceBetweenOrigin()
    {
        // Spawns at most one child; because each leg is pulled along behind its parent, a leg
        // reaches 0.35 only as the chain stretches.
        yield return new WaitWhile(() => GetDistanceFromOrigin() < 0.35f);

        if (segmentNumber < maxSegments)
        {
            SpawnNewFelLeg();
        }
    }

    public IEnumerator StartShootingAtPlayer()
    {
        animator.SetTrigger("isShooting");
        
        yield return new WaitForSeconds(0.875f);

        shootAtPlayer.StartShotRoutine(0);
    }

    public IEnumerator StartShootingRight()
    {
        animator.SetTrigger("isShooting");
        
        yield return new WaitForSeconds(0.875f);

        shootRight.StartShotRoutine(0);
    }

    public IEnumerator StartShootingLeft()
    {
        animator.SetTrigger("isShooting");

        yield return new WaitForSeconds(0.875f);

        shootLeft.StartShotRoutine(0);
    }

    public IEnumerator StartRandomShotRight()
    {
        animator.SetTrigger("isShooting");
        
        yield return new WaitForSeconds(0.875f);

        shootRandomRight.StartShotRoutine(0);
    }

    public IEnumerator StartRandomShotLeft()
    {
        animator.SetTrigger("isShooting");

        yield return new WaitForSeconds(0.875f);

        shootRandomLeft.StartShotRoutine(0);
    }

    private void FixedUpdate()
    {
        if (transform != null && gameObject != null && parent != null)
        {
            // Moves the leg onto the line from its parent to its current position, exactly 0.15
            // units from the parent; a parent at (0,0) and a leg at (0.3,0.4) give (0.09,0.12).
            transform.position = (transform.position - parent.transform.position).normalized * 0.15f + parent.transform.position;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            // Sends Damage with no argument to the touched object.
            collision.gameObject.SendMessage("Damage");
        }
    }

    public override void Damage(float damage)
    {
        return;
    }
}
