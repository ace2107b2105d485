/*
 * Runs a looping boss fight. Start launches Bob and Spawn, and each attack coroutine starts the
 * next by name: SlowSpawn, then SpawnCyclopes (with MainTurret running alongside it), then
 * SpreadCircle, Charge, SpawnCaterpillars and back to SlowSpawn. FixedUpdate adds the side-to-side
 * patrol, the tilt and a slow drift whenever the state flags allow it. Damage drains health first
 * and finalHealth after that. Once health is spent, the next checkpoint at the end of SlowSpawn,
 * MainTurret or SpreadCircle switches to FinalPhase. FinalPhase fires bursts until finalHealth
 * runs out and Death removes the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KnightMK1 : Enemy
{
    public GameObject spread;
    public GameObject cyclopes;
    public GameObject caterpillarRight;
    public GameObject caterpillarLeft;
    public GameObject yellowBullet;
    public Transform spawnPoint;
    public Transform mainTurret;
    public Transform spreadPointRight;
    public Transform spreadPointLeft;
    public GameObject TurretLeft;
    public GameObject TurretRight;
    public GameObject pixels;

    private Rigidbody2D rb;
    private Animator animator;
    private PolygonCollider2D box;
    private SpriteRenderer sr;

    public float thrust = 5.0f;
    public float finalHealth = 50f;
    public float rotationSpeed = 10f;
    /// <summary>
    /// Number of cyclopes pairs in each wave; every pair is two objects.
    /// </summary>
    public int curSpawn = 2;
    /// <summary>
    /// True while MainTurret and SpreadCircle run; it turns on the patrol and the player-facing
    /// tilt in FixedUpdate.
    /// </summary>
    private bool isShootingMainTurret = false;
    /// <summary>
    /// Cleared when the first descent ends and never set again, so FixedUpdate moves nothing before
    /// that point.
    /// </summary>
    private bool isSpawning = true;
    private bool isDead = false;
    /// <summary>
    /// Patrol sign, +1 for right and -1 for left; randomized on each SlowSpawn and flipped at x
    /// ±1.1.
    /// </summary>
    private float direction = 1f;
    /// <summary>
    /// Set by FinalPhase; it halves patrol speed, swaps the tilt rule and makes Damage drain
    /// finalHealth.
    /// </summary>
    private bool inFinalPhase = false;
    private GameObject player;
    private GameObject camera;

    public float maxPXLCount = 50f;



    public KnightMK1() {
        health = 250f;
    }

    void Start()
    {
        rb = this.GetComponent<Rigidbody2D>();
        animator = this.GetComponent<Animator>();
        box = this.GetComponent<PolygonCollider2D>();
        sr = GetComponent<SpriteRenderer>();
        player = GameObject.Find("Player");
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        // The collider stays off until SlowSpawn places the boss at its entry point, so it cannot
        // be hit before then.
        box.enabled = false;
        StartCoroutine("Bob");

        StartCoroutine("Spawn");
    }

    /// <summary>
    /// Nudges the tilt by 0.05 degrees per call. While MainTurret is firing and the player is more
    /// than 0.75 units to one side, the boss leans toward that side up to the cap; otherwise it
    /// eases back toward level. The ±0.2 band stops the easing so the tilt does not keep crossing
    /// zero.
    /// </summary>
    void HandleSlowRotate()
    {
        if (isShootingMainTurret && player != null)
        {

            if (player.transform.position.x > (this.transform.position.x + 0.75f))
            {
                // rotation.z is the quaternion component, so z times Rad2Deg is about half the
                // tilt in degrees for small tilts; the cap of 5 allows a lean of roughly 10
                // degrees.
                if (this.transform.rotation.z * Mathf.Rad2Deg < 5f)
                {
                    transform.rotation *= Quaternion.Euler(0, 0, 0.05f);
                }
            }
            else if (player.transform.position.x < (this.transform.position.x - 0.75f))
            {

                if (this.transform.rotation.z * Mathf.Rad2Deg > -5f)
                {
                    transform.rotation *= Quaternion.Euler(0, 0, -0.05f);
                }
            }
            else
            {
                if (this.transform.rotation.z * Mathf.Rad2Deg != 0f)
                {
                    if (this.transform.rotation.z * Mathf.Rad2Deg > 0.2f)
                    {

                        transform.rotation *= Quaternion.Euler(0, 0, -0.05f);
                    }
                    else if (this.transform.rotation.z * Mathf.Rad2Deg < -0.2f)
                    {
                        transform.rotation *= Quaternion.Euler(0, 0, 0.05f);

                    }
                }
            }
        }
        else
        {
            if (this.transform.rotation.z * Mathf.Rad2Deg != 0f)
            {
                if (this.transform.rotation.z * Mathf.Rad2Deg > 0.2f)
                {

                    transform.rotation *= Quaternion.Euler(0, 0, -0.05f);
                }
                else if (this.transform.rotation.z * Mathf.Rad2Deg < -0.2f)
                {
                    transform.rotation *= Quaternion.Euler(0, 0, 0.05f);

                }
            }
        }
    }




    private void Update()
    {

    }

    private void FixedUpdate()
    {
        // Nothing moves during the first descent or after death.
        if (!isSpawning && !isDead)
        {

            Vector3 vel = Vector3.zero;

            if (isShootingMainTurret || inFinalPhase)
            {
                // Bounces between x -1.1 and 1.1; direction only flips past a wall, so between the
                // walls the current heading persists.
                if (this.transform.position.x <= -1.1f)
                {
                    direction = 1f;
                }
                else if (this.transform.position.x >= 1.1f)
                {
                    direction = -1f;
                }
                if (inFinalPhase)
                {
                    // thrust times deltaTime on each physics step is thrust units per second, so
                    // the default 5 becomes 2.5 in the final phase.
                    vel = Vector3.right * direction * (thrust / 2) * Time.deltaTime;
                }
                else
                {
                    vel = Vector3.right * direction * thrust * Time.deltaTime;
                }

            }

            if (!inFinalPhase)
            {
                HandleSlowRotate();
            }
            else
            {
                // In the final phase the boss leans toward positive z while left of center and
                // toward negative z while right of it, with the same cap as HandleSlowRotate.
                if (this.transform.position.x < 0f)
                {
                    if (this.transform.rotation.z * Mathf.Rad2Deg < 5f)
                    {
                        transform.rotation *= Quaternion.Euler(0, 0, 0.05f);
                    }
                }
                else
                {

                    if (this.transform.rotation.z * Mathf.Rad2Deg > -5f)
                    {
                        transform.rotation *= Quaternion.Euler(0, 0, -0.05f);
                    }
                }
            }
            // The vertical term is a tiny sine drift with a period of 8π, about 25 seconds,
            // applied on every step even when vel is zero.
            transform.Translate(new Vector3(vel.x, 0.0005f * Mathf.Sin(1 * (Time.time / 4)), 0f));
        }
    }

    /// <summary>
    /// Returns the negated angle of the line from spawnPoint to the player. Vector2.Angle gives 0
    /// to 180 measured against -x, and the sign is flipped when the player is above. A player
    /// straight right gives 0, straight below gives 90 and straight above gives -90, and MainTurret
    /// negates the result back. Needs a non-null player.
    /// </summary>
    private float GetPlayersAngle()
    {
        Vector2 diff = spawnPoint.position - player.transform.position;
        float relativeY = (spawnPoint.position.y < player.transform.position.y) ? -1 : 1;
        return (Vector2.Angle(-Vector2.right, diff) * relativeY);
    }


    IEnumerator Spawn()
    {
        yield return new WaitForSeconds(0.5f);
        // As a kinematic body, the boss is no longer moved by forces or collisions, only by the
        // transform steps below.
        rb.isKinematic = true;
        StartCoroutine("SlowSpawn");
    }

    IEnumerator SlowSpawn()
    {

        // set spawn direction
        direction = Random.Range(0f, 1f) > 0.5f ? 1f : -1f;

        animator.SetBool("isSpawned", true);
        // Each entry starts at a random x within ±0.75, at y 2.25 and full scale.
        this.transform.position = new Vector3(Random.Range(-0.75f, 0.75f), 2.25f, 0f);
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        box.enabled = true;
        // Steps down 0.01 every 0.025 s until y reaches 0.81. From 2.25 that is 144 steps, about
        // 3.6 s, or longer at low frame rates.
        while (this.transform.position.y > 0.81f)
        {
            transform.Translate(new Vector3(0f, -0.01f, 0f));
            yield return new WaitForSeconds(0.025f);
        }
        isSpawning = false;

        // Final-phase checkpoint. Health can reach zero during Charge or the caterpillar wait, and
        // this is the first check after those.
        if (health <= 0f && finalHealth > 0f && !isDead)
        {
            StartCoroutine("FinalPhase");
        }
        else
        {
            StartCoroutine("SpawnCyclopes");
        }
    }

    IEnumerator SpawnCyclopes()
    {
        animator.SetBool("open", true);
        StartCoroutine("MainTurret");

        // The default curSpawn of 2 gives four cyclopes over about 1.8 s, one of each pair sent
        // MoveLeft.
        for (int i = 0; i < curSpawn; i++)
        {
            GameObject cyc = Instantiate(cyclopes, spawnPoint.position, Quaternion.identity);
            GameObject cycLeft = Instantiate(cyclopes, spawnPoint.position, Quaternion.identity);
            cycLeft.SendMessage("MoveLeft");
            yield return new WaitForSeconds(0.9f);

        }
        yield return new WaitForSeconds(1f);
        animator.SetBool("close", true);

    }

    IEnumerator MainTurret()
    {
        isShootingMainTurret = true;
        // Up to 5 volleys of 15 shots, 0.1 s apart, with 1 s between volleys: about 12.5 s in all.
        // Both loops stop early once health is spent, so the phase check below runs sooner.
        for (int j = 0; j < 5 && health > 0f; j++)
        {
            for (int i = 0; i < 15 && health > 0f; i++)
            {
                if (player != null)
                {
                    float angle = GetPlayersAngle();
                    // Skews the aim by 15 degrees according to the player's side of center. For a
                    // player straight below spawnPoint at positive x, 90 becomes 75 and the shot
                    // angle is drawn between -100 and -50.
                    if (player.transform.position.x > 0)
                    {
                        angle -= 15;
                    }
                    else
                    {
                        angle += 15;
                    }
                    angle = Random.Range(-angle - 25, -angle + 25);
                    GameObject bullet = Instantiate(yellowBullet, mainTurret.position - new Vector3(Random.Range(-0.015f, 0.015f), Random.Range(-0.015f, 0.015f), 0), Quaternion.Euler(0f, 0f, angle));
                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    // A missing player is looked up again. That pass fires nothing and does not
                    // wait, but it still uses up one of the 15 shot counts.
                    player = GameObject.Find("Player");
                }



            }
            yield return new WaitForSeconds(1f);
        }
        if (health <= 0f && finalHealth > 0f && !isDead)
        {
            StartCoroutine("FinalPhase");
        }
        else
        {
            StartCoroutine("SpreadCircle");
        }

    }

    IEnumerator SpreadCircle()
    {

        // start turret shooting
        if (TurretLeft != null)
        {
            TurretLeft.SendMessage("StartShooting");
        }

        if (TurretRight != null)
        {
            TurretRight.SendMessage("StartShooting");
        }
        // delay middle shot while a side turret is present
        if (TurretRight != null || TurretLeft != null)
        {
            // While a side turret is present the boss fires nothing itself. It waits six 2.8 s
            // slots, 16.8 s, the same length as one full TurretMK1.Shoot run, and stops waiting
            // once health is spent.
            for (int i = 0; i < 6 && health > 0f; i++)
            {
                yield return new WaitForSeconds(2.8f);
            }
        }
        // shoot like you normally do if both are destroyed
        else
        {
            for (int j = 0; j < 6; j++)
            {
                // i takes the values 75, 60, 45, 30 and 15, firing mirrored pairs at -90 ± i from
                // -15/-165 inward to -75/-105. Six rounds give 60 bullets over about 6 s, followed
                // by a 5 s pause.
                for (int i = 75; i > 0; i -= 15)
                {
                    GameObject top = Instantiate(yellowBullet, mainTurret.position - new Vector3(Random.Range(-0.015f, 0.015f), Random.Range(-0.015f, 0.015f), 0), Quaternion.Euler(0f, 0f, -90 + i));
                    GameObject bottom = Instantiate(yellowBullet, mainTurret.position - new Vector3(Random.Range(-0.015f, 0.015f), Random.Range(-0.015f, 0.015f), 0), Quaternion.Euler(0f, 0f, -90 - i));
                    yield return new WaitForSeconds(0.2f);
                }
            }
            yield return new WaitForSeconds(5f);
        }

        // begin next phase
        isShootingMainTurret = false;
        // Clearing isShootingMainTurret stops the patrol and lets the tilt level out before the
        // next step.
        if (health <= 0f && finalHealth > 0f && !isDead)
        {
            StartCoroutine("FinalPhase");
        }
        else
        {
            StartCoroutine("Charge");
        }
    }

    IEnumerator Charge()
    {
        yield return new WaitForSeconds(1f);
        animator.SetBool("isCharging", true);
        yield return new WaitForSeconds(0.5f);
        animator.SetBool("open", false);
        animator.SetBool("close", false);
        animator.SetBool("isSpawned", false);
        animator.SetBool("isCharging", false);
        // After a 1.5 s telegraph, all animator flags are cleared. The body is narrowed to 0.85
        // width and drops 0.2 units per step until it is below y -3.
        this.transform.localScale = new Vector3(0.85f, 1f, 1f);
        while (this.transform.position.y > -3f)
        {
            transform.Translate(new Vector3(0f, -0.2f, 0f));
            yield return new WaitForSeconds(0.005f);
        }
        yield return new WaitForSeconds(2f);
        StartCoroutine("SpawnCaterpillars");
    }

    IEnumerator SpawnCaterpillars()
    {
        // Both caterpillars share one random height in [0, 0.8] and start at opposite edges. After
        // 10 s, SlowSpawn brings the boss back and the cycle repeats.
        float ypos = Random.Range(0f, 0.8f);
        GameObject right = Instantiate(caterpillarRight, new Vector3(-2.5f, ypos, 0f), Quaternion.identity);
        GameObject left = Instantiate(caterpillarLeft, new Vector3(2.5f, ypos, 0f), Quaternion.identity);
        yield return new WaitForSeconds(10f);
        StartCoroutine("SlowSpawn");
    }


    IEnumerator FinalPhase()
    {
        inFinalPhase = true;
        animator.SetBool("isHurt", true);
        // Each burst fires 10 bullets about 0.01 s apart around one random angle between -150 and
        // -30, each jittered by ±10 degrees, then pauses 0.25 s. Nothing is chained after this
        // loop.
        while (finalHealth > 0f && !isDead)
        {
            float burstAngle = Random.Range(-150f, -30f);
            for (int j = 0; j < 10; j++)
            {
                GameObject bullet = Instantiate(yellowBullet, mainTurret.position - new Vector3(Random.Range(-0.015f, 0.015f), Random.Range(-0.015f, 0.015f), 0), Quaternion.Euler(0f, 0f, burstAngle + Random.Range(-10f, 10f)));
                yield return new WaitForSeconds(0.01f);
            }
            yield return new WaitForSeconds(0.25f);
        }

        

    }

    IEnumerator Bob()
    {
        while (!isDead)
        {
            // Shrinks by 0.01 on every axis, then restores the size a second later, until death.
            this.transform.localScale -= new Vector3(0.01f, 0.01f, 0.01f);
            yield return new WaitForSeconds(1f);

            this.transform.localScale += new Vector3(0.01f, 0.01f, 0.01f);
            yield return new WaitForSeconds(1f);
        }
    }



    public override void Damage(float damage)
    {
        // Damage goes to health first. After that only the final phase drains finalHealth, so hits
        // landing between health reaching zero and FinalPhase starting have no effect.
        if (health > 0f)
        {
            health -= damage;
        }
        else if (inFinalPhase)
        {
            finalHealth -= damage;
        }

        // Once health is spent, every further hit sends 100 damage to each side turret still
        // referenced. That is far past TurretMK1's starting 5.
        if (health <= 0f)
        {
            if (TurretLeft != null)
            {
                TurretLeft.SendMessage("Damage", 100f);
            }

            if (TurretRight != null)
            {
                TurretRight.SendMessage("Damage", 100f);
            }
        }

        // Death needs both pools empty. isDead keeps Death from starting twice and also ends Bob,
        // FixedUpdate movement and the FinalPhase loop.
        if (health <= 0f && finalHealth <= 0f && !isDead)
        {
            animator.SetBool("isDead", true);
            box.enabled = false;
            isDead = true;
            StartCoroutine("Death");
        }
        else
        {
            StartCoroutine("Flash");
        }

    }

    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {
            // Toggles the material's _FlashAmount on and off twice, 35 ms each, as a hit cue.
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(0.035f);
        }

    }

    void HandlePXLs()
    {
        // Scatters maxPXLCount pixel objects within ±0.3 by ±0.2 of the animator's position; with
        // the default 50, the loop makes 50 objects.
        for (int i = 0; i < maxPXLCount; i++)
        {
            GameObject pxl = Instantiate(pixels, animator.transform.position + new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.2f, 0.2f), 0f), Quaternion.identity);
        }
    }

    IEnumerator Death()
    {

        // Gives the isDead animation set in Damage 0.8 s before the object is destroyed.
        yield return new WaitForSeconds(0.3f);
        yield return new WaitForSeconds(0.5f);
        Destroy(this.gameObject);
    }

}
