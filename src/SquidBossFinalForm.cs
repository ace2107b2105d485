/*
 * Runs a boss's final phase, in which this body keeps its own health and also forwards hits to the
 * SquidBoss child it hides. After most of the first sound clip has played, EnableFinalForm makes
 * the body hittable and starts Fog, a loop that moves to a random point and then fires the eye's
 * shot pattern. Update re-centres four rings of eyes around the body every frame, and also drives
 * the timed move and a small circular drift. When health reaches zero, Die shuts everything down,
 * waits for the explosion sequence and destroys both objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquidBossFinalForm : Enemy
{
    public float moveSpeed = 5;
    public GameObject fogSpawnerRight;
    public GameObject fogSpawnerLeft;
    public GameObject blackout;

    public GameObject pinkEye;
    public UbhShotCtrl eyeBallShot;

    public List<GameObject> explosions;
    
    [SerializeField] private GameObject bossExplosion;
    
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private AudioSource[] sounds;
    private ParticleSystem particles;
    private SquidBoss squidBoss;
    private SquidBossEye theEye;
    private float circleIntensity = 0.0025f;
    private List<Eye> farEyes = new List<Eye>();
    private List<Eye> medEyesOne = new List<Eye>();
    private List<Eye> medEyesTwo = new List<Eye>();
    private List<Eye> closeEyes = new List<Eye>();

    private GameObject spawnedBlackout;

    private Vector3 startPosition;
    private Vector3 moveHere;
    private bool isMoving = false;
    private float startTime;
    private float distance;

    private GameObject fogSpawnerRightObj;
    private GameObject fogSpawnerLeftObj;

    private SquidBossFinalForm()
    {
        this.health = 75;
        this.isDead = false;
    }

    public void Init(float health)
    {
        this.health = health;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        sounds = GetComponents<AudioSource>();
        particles = GetComponentInChildren<ParticleSystem>();
        squidBoss = GetComponentInChildren<SquidBoss>();
        theEye = GetComponentInChildren<SquidBossEye>();
        // The collider stays off until the wait in EnableFinalForm ends.
        circle.enabled = false;
        squidBoss.HideSquidBoss();
        spawnedBlackout = Instantiate(blackout, Vector3.zero, Quaternion.identity);

        fogSpawnerRightObj = Instantiate(fogSpawnerRight, new Vector3(6.75f, 0, 0), Quaternion.identity);
        fogSpawnerLeftObj = Instantiate(fogSpawnerLeft, new Vector3(-6.75f, 0, 0), Quaternion.identity);
        StartCoroutine("EnableFinalForm");
    }

    private IEnumerator EnableFinalForm()
    {
        StartCoroutine("SpawnEyes");
        // A 5.5 s clip gives a 4 s wait; a clip shorter than 1.5 s gives a negative wait that ends
        // on the next frame.
        yield return new WaitForSeconds(sounds[0].clip.length - 1.5f);
        animator.SetBool("stopFlashing", true);
        particles.Play();
        theEye.GetComponent<SpriteRenderer>().enabled = true;
        circle.enabled = true;
        StartCoroutine("Fog");
    }

    private IEnumerator SpawnEyes()
    {
        yield return new WaitForSeconds(0.1f);
        // Rings are spawned from inner to outer, 0.1 s apart: eight eyes per ring at distance 0.35
        // to 0.65 and speed 2.0 to 2.5, with 3 health except 10 for the outer ring.
        SpawnFastEyes(closeEyes, 8, 3, 0.35f, 2.0f, 0);
        yield return new WaitForSeconds(0.1f);
        SpawnFastEyes(medEyesTwo, 8, 3, 0.45f, 2.1f, 0);
        yield return new WaitForSeconds(0.1f);
        SpawnFastEyes(medEyesOne, 8, 3, 0.55f, 2.3f, 0);
        yield return new WaitForSeconds(0.1f);
        SpawnFastEyes(farEyes, 8, 10, 0.65f, 2.5f, 0);
    }

    private IEnumerator Fog()
    {
        while (!isDead)
        {
            Move();

            // MoveTo in Update clears isMoving when the move ends; polling every 0.1 s means
            // firing can start up to 0.1 s late.
            while (isMoving)
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (!isDead)
            {
                theEye.Blink(false);
                theEye.Roll(true);
                // The int overload of Random.Range excludes its upper bound, so the wave speed is
                // 1 to 15.
                eyeBallShot.m_shotList[0].m_shotObj.GetComponent<UbhSinWaveBulletNwayShot>().m_waveSpeed = UnityEngine.Random.Range(1, 16);
                eyeBallShot.StartShotRoutine();
                
                yield return new WaitForSeconds(4);
            }
        }
    }
    
    public void SpawnFastEyes(List<Eye> eyes, int numberOfEyes, float health, float distance, float speed, float originModifier)
    {
        if (!isDead)
        {
            for (var i = 0; i < numberOfEyes; i++)
            {
                var pinkEyeObj = Instantiate(pinkEye, transform.position, Quaternion.identity);
                eyes.Add(pinkEyeObj.GetComponent<Eye>());
            }
            // Configures every eye in the list, not only the new ones, so a second call on the
            // same list would reset earlier eyes; eight eyes get angles 0, 0.8 … 5.6.
            for (var i = 0; i < eyes.Count; i++)
            {
                var eye = eyes[i];
                eye.SetOriginAngle((i * 0.8f) + originModifier);
                eye.SetCenter(transform.position);
                eye.rotateSpeed = speed;
                eye.health = health;
                eye.offsetModifier = distance;
            }
        }
    }

    public override void Damage(float damage)
    {
        squidBoss.Damage(damage);
        health -= damage;

        PlayEnemyHitSound();

        // Once dead, further hits take the else branch and still flash.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
        }
        else
        {
            StartCoroutine("Flash");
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

    private IEnumerator SpawnExplosions(int numberOfExplosions)
    {
        for (var i = 0; i < numberOfExplosions; i++)
        {
            var index = UnityEngine.Random.Range(0, explosions.Count);
            Instantiate(explosions[index],
                transform.position + new Vector3(UnityEngine.Random.Range(-0.21f, 0.21f),
                    UnityEngine.Random.Range(-0.21f, 0.21f), 0), Quaternion.identity);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void KillEyes(List<Eye> eyes)
    {
        for (var i = 0; i < eyes.Count; i++)
        {
            if (eyes[i])
            {
                // 99 exceeds the 3 or 10 health that SpawnEyes gives the eyes.
                eyes[i].SendMessage("Damage", 99f);
            }
        }
    }

    private IEnumerator Die()
    {
        squidBoss.HandleSquidBossDeathFromFinalForm();
        
        KillEyes(farEyes);
        KillEyes(medEyesOne);
        KillEyes(medEyesTwo);
        KillEyes(closeEyes);
        
        // The fade runs beside the explosions and reaches zero alpha after 2.5 s; destroying this
        // object below stops it wherever it has got to.
        StartCoroutine("FadeOutBody");

        if (spawnedBlackout != null)
        {
            Destroy(spawnedBlackout);
        }
        
        particles.Stop();
        fogSpawnerRightObj.GetComponent<FogSpawner>().StopSpawningFog();
        fogSpawnerLeftObj.GetComponent<FogSpawner>().StopSpawningFog();
        animator.SetBool("isDead", true);

        yield return StartCoroutine(ExplodeFromParent(explosionPointsParent));
        
        Destroy(squidBoss.gameObject);
        Destroy(gameObject);
    }

    private IEnumerator FadeOutBody()
    {
        var eyeSR = theEye.GetComponent<SpriteRenderer>();
        for (var i = 10; i >= 0; i--)
        {
            // Eleven steps 0.25 s apart take alpha from 1.0 down to 0 and reset the colour to
            // white.
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            eyeSR.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.25f);
        }
    }

   // Update is called once per frame
    void Update()
    {
        // MoveTo runs before CircleMovement, so during a move the Lerp overwrites the previous
        // frame's drift, and drift only builds up while the body is still.
        if (!isDead && !GameIsPaused())
        {
            MoveTo();
            UpdateEyes(farEyes);
            UpdateEyes(medEyesOne);
            UpdateEyes(medEyesTwo);
            UpdateEyes(closeEyes);
            CircleMovement();
        }
    }

    private void Move()
    {
        Vector3 moveLeft = new Vector3(UnityEngine.Random.Range(-1.7f, -0.9f), UnityEngine.Random.Range(0.4f, 0.8f));
        Vector3 moveRight = new Vector3(UnityEngine.Random.Range(-0.9f, 1.7f), UnityEngine.Random.Range(0.4f, 0.8f));

        // Picks the farther candidate: from x = 1.5 the left point is usually farther. The right
        // range also covers -0.9 to 0, so both candidates can land left of centre.
        if (Mathf.Abs(Vector3.Distance(moveLeft, transform.position)) > Mathf.Abs(Vector3.Distance(moveRight, transform.position)))
        {
            MoveSetup(moveLeft);
        }
        else
        {
            MoveSetup(moveRight);
        }
    }

    void MoveSetup(Vector3 moveVector)
    {
        moveHere = moveVector;
        isMoving = true;
        startTime = Time.time;
        distance = Vector3.Distance(transform.position, moveHere);
        startPosition = transform.position;
        sounds[1].Play();
    }

    void MoveTo()
    {
        if (isMoving && !isDead)
        {
            // Progress is elapsed time times moveSpeed over distance: a 2-unit move at speed 5
            // takes 0.4 s, and Lerp clamps any overshoot onto the target.
            float distCovered = (Time.time - startTime) * moveSpeed;
            float fracJourney = distCovered / distance;
            transform.position = Vector3.Lerp(startPosition, moveHere, fracJourney);
            if (fracJourney >= 1 || isDead)
            {
                isMoving = false;
            }
        }
    }

    public void UpdateEyes(List<Eye> eyes)
    {
        for (var i = 0; i < eyes.Count; i++)
        {
            if (eyes[i])
            {
                eyes[i].UpdateCenter(transform.position);
            }
        }
    }

    void CircleMovement()
    {
        // A fixed step per frame, not scaled by deltaTime, so the drift circle grows with frame
        // rate: at 60 fps its radius is about 0.0025 × 60 / 2 = 0.075 units, with one loop every π
        // seconds.
        transform.Translate(new Vector3(circleIntensity * Mathf.Cos(2 * Time.time), 
            circleIntensity * Mathf.Sin(2 * Time.time), 0));
    }
    
    public override IEnumerator ExplodeFromParent(GameObject explosionPointsGroup)
    {
        var explosionDelay = 0.1f;
        var points = GetExplosionPointsFromParent(explosionPointsGroup);
        // Unparenting keeps the explosion object alive when Die destroys this one.
        bossExplosion.transform.parent = null;
        bossExplosion.SetActive(true);
        yield return StartCoroutine(_explosionController.Explode(_explosionController.explosionPoolMedium, points, explosionDelay, explosionColor));
    }
}
