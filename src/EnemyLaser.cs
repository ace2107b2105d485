/*
 * Draws a line-renderer beam from this object along its up axis to the first collider in the mask,
 * and re-casts it every frame while pre-firing or firing. The pre-fire and stop coroutines step
 * the beam width through eleven values and switch the material and flags. Only the firing state
 * deals damage: to players directly and to allies through a message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyLaser : MonoBehaviour
{
    public bool isFiring;
    public bool isPreFiring;
    public Material fireMat;
    public Material preFireMat;
    public bool doubleSided = false;

    public LayerMask mask;

    private LineRenderer lr;
    private Vector3 target;
    private GameObject camera;

    private void Start()
    {
        lr = GetComponent<LineRenderer>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    void Update()
    {
        if (isFiring || isPreFiring)
        {
            // The ray has no length limit and ignores layers outside mask, so the mask alone
            // decides what blocks the beam.
            var hit = Physics2D.Raycast(transform.position, transform.up, Mathf.Infinity, mask);
            lr.SetPosition(0, transform.position);
            lr.SetPosition(1, hit.point);

            HandleCollision(hit);

            lr.enabled = true;
        }
        else
        {
            lr.enabled = false;
        }
    }

    private void HandleCollision(RaycastHit2D hit)
    {
        // Pre-fire and wind-down draw the beam without harm. While firing, damage is applied on
        // every frame the beam touches a target.
        if (isFiring && hit.collider && hit.collider.gameObject)
        {
            var hitObject = hit.collider.gameObject;

            if (hitObject.tag == "Player")
            {
                var player = hitObject.GetComponent<Player>();

                if (player)
                {
                    player.Damage();
                }
            } else if(hitObject.tag == "Ally")
            {
                hitObject.SendMessage("Damage", 1f);
            }
        }
    }

    public void UpdateTarget(float x)
    {
        // Rotates by x degrees about Z relative to the current angle, so repeated calls
        // accumulate.
        transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z + x);
    }

    public void StartPreFire()
    {
        StartCoroutine(HandlePreFireLaser());
    }

    private IEnumerator HandlePreFireLaser()
    {
        isPreFiring = true;
        lr.material = preFireMat;

        // Eleven steps take the width from 0 to 1.0 in 0.1 increments. At 0.2 s each, the warning
        // lasts about 2.2 s before firing begins.
        for (int i = 0; i <= 10; i++)
        {
            // A single key at time 0 gives the same width along the whole line.
            AnimationCurve preFireLaserCurve = new AnimationCurve();
            preFireLaserCurve.AddKey(new Keyframe(0, i * 0.1f));
            lr.widthCurve = preFireLaserCurve;
            yield return new WaitForSeconds(0.2f);
        }

        lr.material = fireMat;
        isPreFiring = false;
        isFiring = true;
    }

    public void StartCustomPreFire(float waitTime)
    {
        StartCoroutine(HandleModifiedPreFireLaser(waitTime));
    }

    private IEnumerator HandleModifiedPreFireLaser(float waitTime)
    {
        isPreFiring = true;
        lr.material = preFireMat;

        for (int i = 0; i <= 10; i++)
        {
            AnimationCurve preFireLaserCurve = new AnimationCurve();
            preFireLaserCurve.AddKey(new Keyframe(0, i * 0.1f));
            lr.widthCurve = preFireLaserCurve;
            // Total pre-fire time is eleven times waitTime; for example, 0.1 gives about 1.1 s.
            yield return new WaitForSeconds(waitTime);
        }

        lr.material = fireMat;
        isPreFiring = false;
        isFiring = true;
    }

    public void StopFiring()
    {
        StartCoroutine(StopFiringLaser());
    }

    private IEnumerator StopFiringLaser()
    {
        // isPreFiring stays true during the shrink, so Update keeps drawing the beam while
        // HandleCollision deals no damage. The width falls from 1.0 to 0 over about 0.55 s.
        isPreFiring = true;
        isFiring = false;

        for (int i = 10; i >= 0; i--)
        {
            AnimationCurve preFireLaserCurve = new AnimationCurve();
            preFireLaserCurve.AddKey(new Keyframe(0, i * 0.1f));
            lr.widthCurve = preFireLaserCurve;
            yield return new WaitForSeconds(0.05f);
        }

        isPreFiring = false;
    }
}
