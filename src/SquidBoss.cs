/*
 * Runs a boss that drops in along a curved path, spawns eight orbiting eye objects, then works
 * through a shuffled list of attack coroutines started by name. FadeIn drives the cycle: it starts
 * each attack and polls currentMoveSetCompleted until that attack sets it. The list ends with
 * FadeOut, which hides the boss behind waves of warnings and then starts FadeIn again. Movement is
 * shared state: MoveSetup records start, target and time, and Update calls MoveTo every frame to
 * advance it. Once health reaches 30% of its maximum, Damage only flashes until FadeIn hands the
 * remaining health to a spawned final form.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using UnityEngine;
using Random = UnityEngine.Random;

using CandyCoded.env;
using MyBox;

public class SquidBoss : Boss 
{

   [SerializeField] private SquidBossEye _squidBossEye;
   [SerializeField] private UbhShotCtrl _sineWaveShot;
   [SerializeField] private UbhShotCtrl _randomIncrementalShot;

   public GameObject blackout, laserGlow, pinkEye, sineSpread, dumbSpread, bigSpread, squidBossFade, spiderEggs;
   public EnemyLaser laserScript, laserScript1;
   public Transform spreadShootPoint;
   public GameObject squidBossFlyerWarning;
   public GameObject[] explosions;
   public GameObject finalForm;
   public UbhShotCtrl multiShot;
   public float score;

   public float fallSpeed = 2.5f;
   public float moveSpeed = 5.0f;

   private bool isFalling = true;
   private bool isMoving;
   private bool isCircling;
   private bool hasSpawnedFinalForm;
   private bool currentMoveSetCompleted;

   private bool firstSpawn = true;

   private float startTime;
   private float distance;
   private float maxHealth;
   /// <summary>
   /// Size of the per-frame step CircleMovement takes; SineWaveSpread lowers it to 0.0005 and
   /// BigWaveSpread sets it back to 0.0025.
   /// </summary>
   private float circleIntensity = 0.0025f;
   private float fade = 0.25f;

   private Vector3 startPosition;
   private Vector3 moveHere;

   private SpriteRenderer sr;
   private CircleCollider2D circle;
   private Animator animator;

   private GameObject[] eyes;
   private GameObject player;
   private GameObject finalFormObj;
   private GameObject spawnedBlackout;
   /// <summary>
   /// Indexed up to 7, so the object needs at least eight AudioSource components, in component
   /// order.
   /// </summary>
   private AudioSource[] sounds;
   private GameObject camera;

   /// <summary>
   /// Start copies this into maxHealth, so with 250 the 30% threshold used by FadeIn, Screech and
   /// Damage is 75.
   /// </summary>
   public SquidBoss()
   {
      health = 250f;
      isDead = false;
   }

   void Start()
   {
      sr = GetComponent<SpriteRenderer>();
      circle = GetComponent<CircleCollider2D>();
      animator = GetComponent<Animator>();
      sounds = GetComponents<AudioSource>();
      player = GameObject.Find("Player");
      camera = Camera.main.gameObject;
      maxHealth = health;

      DisplayHealthBar();
      DisplayBossName();
      PlayBossMusic();
      StartCoroutine(Screech());
      
      // FadeIn calls SpawnEyes before its first yield, so this array must exist before the
      // coroutine is started on the next line.
      eyes = new GameObject[8];
      StartCoroutine(FadeIn());
   }

   private IEnumerator Screech()
   {
      sounds[0].Play();

      // The loop stops once the boss dies or health drops to 30% of the maximum.
      while (!isDead && health > maxHealth * 0.3f)
      {
         yield return new WaitForSeconds(Random.Range(5.0f, 10.0f));

         if (sr.color.a > 0 && !isDead)
         {
            // Random.Range with int bounds excludes the top value, so each later screech picks
            // sound 0, 1 or 2.
            sounds[Random.Range(0, 3)].Play();
         }
      }
   }

   void Update()
   {
      // Eye centers, dash steps and circling all run once per frame and freeze while the game is
      // paused.
      if (!GameIsPaused())
      {
         if (!isDead)
         {
            UpdateEyes();
            MoveTo();
            CircleMovement(isCircling);
         }
         else
         {
            // finalFormObj is assigned only in FadeIn's final-form branch; after death the body is
            // pinned to it each frame.
            if (transform)
               transform.position = finalFormObj.transform.position;
         }
      }
   }

   private IEnumerator FadeOutBody()
   {
      // Four steps down to zero give alpha 1.0, 0.75, 0.5, 0.25, 0, about 0.5 s in all.
      for (int i = 4; i >= 0; i--)
      {
         sr.material.color = new Color(1, 1, 1, fade * i);
         yield return new WaitForSeconds(0.1f);
      }
   }

   private IEnumerator FadeOutBodyFast()
   {
      // Same steps as FadeOutBody but 0.01 s apart, so at usual frame rates this is one step per
      // frame; MoveSetup uses it when a dash starts.
      for (int i = 4; i >= 0; i--)
      {
         sr.material.color = new Color(1, 1, 1, fade * i);
         yield return new WaitForSeconds(0.01f);
      }
   }

   private IEnumerator FadeInBody()
   {
      // Eleven steps raise alpha from 0 to 1.0 in tenths, about 1.1 s in all.
      for (int i = 0; i <= 10; i++)
      {
         sr.material.color = new Color(1, 1, 1, 0.1f * i);
         yield return new WaitForSeconds(0.1f);
      }
   }

   private IEnumerator FadeInBodyFast()
   {
      for (int i = 0; i <= 10; i++)
      {
         sr.material.color = new Color(1, 1, 1, 0.1f * i);
         yield return new WaitForSeconds(0.01f);
      }
   }

   private IEnumerator FadeIn()
   {
      // Later calls come from FadeOut, so the boss reappears at y 1.8 and a random x between -1.4
      // and 1.4.
      if (!firstSpawn)
      {
         transform.position = new Vector3(Random.Range(-1.4f, 1.4f), 1.8f, 0);
         isFalling = true;
      }
      else
         firstSpawn = false;

      // The fall, the body fade and the eye fade run during the 8 s wait below; the collider is
      // re-enabled because FadeOut turned it off.
      StartCoroutine(BezierFall());
      StartCoroutine(FadeInBody());
      _squidBossEye.FadeIn();
      circle.enabled = true;
      SpawnEyes();
      
      yield return new WaitForSeconds(8.0f);
      isFalling = false;

      // A fresh shuffle is made each cycle.
      string[] moveset = GenerateMoveset();

      for (int i = 0; i < moveset.Length; i++)
      {
         // At or below 30% the remaining entries, FadeOut included, are skipped, so no new cycle
         // starts and the final-form branch below runs.
         if (health > maxHealth * 0.3f)
         {
            currentMoveSetCompleted = false;
            // Attacks start by method name, so each entry must match a parameterless IEnumerator
            // method of this class; a renamed method fails only at run time.
            StartCoroutine(moveset[i]);

            // Each attack sets currentMoveSetCompleted when it finishes; FadeOut never does, so it
            // is not waited on and this coroutine ends while FadeOut starts the next FadeIn.
            while (!currentMoveSetCompleted && moveset[i] != "FadeOut")
               yield return new WaitForSeconds(0.5f);
         }
      }

      // Example: with maxHealth 250, a hit taking health from 80 to 60 crosses 75; after that
      // Damage only flashes, and 60 is passed to Init.
      if (health <= maxHealth * 0.3f)
      {
         circle.enabled = false;
         StartCoroutine(KillEyes());
         finalFormObj = Instantiate(finalForm, transform.position, Quaternion.identity);
         // Lets Damage subtract health again.
         hasSpawnedFinalForm = true;
         transform.parent = finalFormObj.transform;
         finalFormObj.GetComponent<SquidBossFinalForm>().Init(health);
         Explode();
      }
   }

   public void HideSquidBoss()
   {
      _squidBossEye.GetComponent<SpriteRenderer>().enabled = false;
      sr.enabled = false;
   }

   public string[] GenerateMoveset()
   {
      List<string> moveset = new List<string>();
      
      moveset.Add("LayEggs");
      moveset.Add("SineWaveSpread");
      moveset.Add("BigWaveSpread");
      moveset.Add("BigBulletSpread");
      moveset.Add("RaycastLasers");

      // Take(Count) keeps every entry, so the result is the five attacks in shuffled order, with
      // FadeOut appended last.
      moveset = moveset.Shuffle().Take(moveset.Count).ToList();
      moveset.Add("FadeOut");
      
      return moveset.ToArray();
   }

   private IEnumerator FlyUp()
   {
      animator.SetBool("isMoving", true);
      
      // Rises in 0.05 s steps until y reaches 2.0.
      while (transform.position.y < 2.0f)
      {
         transform.position += transform.up * Time.deltaTime * 3.0f;
         yield return new WaitForSeconds(0.05f);
      }

      animator.SetBool("isMoving", false);
   }

   private IEnumerator FadeOut()
   {
      // When the boss is already dead nothing runs, so FadeIn is not restarted.
      if (!isDead)
      {
         _squidBossEye.FadeOut();

         if (eyes != null && eyes.Length > 0) 
            StartCoroutine(KillEyes());

         StartCoroutine(FlyUp());
         
         StartCoroutine(FadeOutBody());
         // With the collider off the boss can't be hit while hidden.
         circle.enabled = false;

         List<GameObject> waveObjs = new List<GameObject>();

         // Five waves of three warnings in left, middle and right bands at y -1; each wave takes
         // 0.3 + 0.3 + 0.7 = 1.3 s, so 6.5 s and 15 objects in all.
         for (int i = 0; i < 5; i++)
         {
            waveObjs.Add(Instantiate(squidBossFlyerWarning, new Vector3(Random.Range(-1.7f, -1.0f), -1, 0), Quaternion.identity));
            yield return new WaitForSeconds(0.3f);

            waveObjs.Add(Instantiate(squidBossFlyerWarning, new Vector3(Random.Range(-0.9f,  0.9f), -1, 0), Quaternion.identity));
            yield return new WaitForSeconds(0.3f);

            waveObjs.Add(Instantiate(squidBossFlyerWarning, new Vector3(Random.Range( 1.0f,  1.7f), -1, 0), Quaternion.identity));
            yield return new WaitForSeconds(0.7f);
         }

         // The boss returns only after every warning object has been destroyed.
         while (LoopWhileAlive(waveObjs))
         {
            yield return new WaitForSeconds(0.5f);
         }

         animator.SetBool("isMoving", false);
         // FadeIn respawns the eyes, re-enables the collider and builds a new moveset.
         StartCoroutine(FadeIn());
      }
   }

   private IEnumerator Spawn()
   {
      yield return new WaitForSeconds(4f);
      StartCoroutine(FadeIn());
   }

   private IEnumerator SineWaveSpread()
   {
      // Dashes to the origin first unless it is already within 1 unit; MoveTo clears isMoving on
      // arrival.
      if (Vector3.Distance(transform.position, Vector3.zero) > 1.0f)
         MoveToPosition(Vector3.zero);

      while (isMoving)
         yield return null;

      if (!isDead)
      {
         spawnedBlackout = Instantiate(blackout, Vector3.zero, Quaternion.identity);
         yield return null;
         animator.SetBool("isWiggling", true);
         _squidBossEye.Roll(true);
         // The smaller step gives a tighter drift loop than BigWaveSpread's 0.0025.
         circleIntensity = 0.0005f;
         isCircling = true;
         _sineWaveShot.StartShotRoutine();
         sounds[5].Play();

         yield return new WaitForSeconds(10);

         _sineWaveShot.StopShotRoutineAndPlayingShot();
         _squidBossEye.Roll(false);
         animator.SetBool("isWiggling", false);
         // The blackout object needs a StartFadeOut method; by default SendMessage reports an
         // error when no receiver is found.
         spawnedBlackout.SendMessage("StartFadeOut");
         isCircling = false;
         yield return new WaitForSeconds(1.5f);
         currentMoveSetCompleted = true;
      }
   }

   private void CircleMovement(bool isCircling)
   {
      if (isCircling)
      {
         // Steps are per frame and not scaled by deltaTime: at intensity 0.0025 and 60 frames per
         // second the boss moves 0.15 units a second, and its direction turns a full circle every
         // π (about 3.14) s.
         transform.Translate(new Vector3(circleIntensity * Mathf.Cos(2 * Time.time), circleIntensity * Mathf.Sin(2 * Time.time), 0));
      }
   }

   private IEnumerator BigWaveSpread()
   {
      if (!isDead)
      {
         isCircling = true;
         circleIntensity = 0.0025f;
         _squidBossEye.Roll(true);
         spawnedBlackout = Instantiate(blackout, Vector3.zero, Quaternion.identity);
         // The body stays faded out for the whole spread and does not move, since no dash is
         // started.
         StartCoroutine(FadeOutBody());

         // Nine calls one second apart, about 9 s of shots.
         for (int i = 0; i < 9; i++)
         {
            multiShot.StartShotRoutine();
            yield return new WaitForSeconds(1f);
         }
         currentMoveSetCompleted = true;
         StartCoroutine(FadeInBody());
         spawnedBlackout.SendMessage("StartFadeOut");
         _squidBossEye.Roll(false);
         isCircling = false;
      }
   }

   private void InstantiateBigWaveSpread(int i)
   {
      // 24 bullets 15° apart cover the full circle, and i rotates the ring by 3° per step; for
      // example, i = 2 gives 6°, 21°, ..., 351°.
      for (int k = 0; k < 24; k++)
      {
         if (!isDead)
         {
            sounds[3].Play();
            var spreadObj = Instantiate(dumbSpread, spreadShootPoint.position, Quaternion.Euler(0, 0, 15f * k + i * 3));
            spreadObj.GetComponent<SpriteRenderer>().sortingOrder = 3;
            spreadObj.GetComponent<Spread>().useAfterSpread = false;
         }
      }
   }

   private IEnumerator BigBulletSpread()
   {
      // Five rounds: dash to a side, then fire the shot pattern twice, each time waiting until its
      // shooting flag clears.
      for (int i = 0; i < 5; i++)
      {
         Move();

         while (isMoving)
            yield return null;

         for (int k = 0; k < 2; k++)
         {
            if (!isDead)
            {
               _randomIncrementalShot.StartShotRoutine();
               yield return new WaitUntil(() => !_randomIncrementalShot.shooting);
            }

            yield return new WaitForSeconds(0.1f);
         }
      }

      currentMoveSetCompleted = true;
   }

   private IEnumerator RaycastLasers()
   {
      laserScript.isFiring = true;
      laserScript1.isFiring = true;
      GameObject laserGlowObj = Instantiate(laserGlow, transform.position + new Vector3(0, 0.15f, 0), Quaternion.identity);
      // Parented so the glow follows the boss; it is destroyed when firing ends.
      laserGlowObj.transform.parent = transform;

      _squidBossEye.Blink(true);
      sounds[4].Play();

      // 180 steps 0.025 s apart give about 4.5 s of firing, cut short on death; Damage also stops
      // the lasers and their sound at that point.
      for (int i = 0; i < 180; i++)
      {
         if (isDead)
            break;

         laserScript.UpdateTarget(2.0f);
         laserScript1.UpdateTarget(-2.0f);
         yield return new WaitForSeconds(0.025f);
      }

      sounds[4].Stop();
      laserScript.isFiring = false;
      laserScript1.isFiring = false;
      Destroy(laserGlowObj);
      _squidBossEye.Blink(false);
      currentMoveSetCompleted = true;
   }

   private IEnumerator LayEggs()
   {
      // Five rounds: a dash, 15 eggs 0.02 s apart, then a 1.5 s pause.
      for (int i = 0; i < 5; i++)
      {
         Move();

         while (isMoving)
            yield return new WaitForSeconds(0.05f);

         for (int k = 0; k < 15; k++)
         {
            if (!isDead)
            {
               GameObject egg = Instantiate(spiderEggs, transform.position, Quaternion.identity);
               egg.GetComponent<SpriteRenderer>().sortingOrder = -2;
               // The egg object needs an Init method; it receives a random value between -0.899
               // and 0.899.
               egg.SendMessage("Init", Random.Range(-0.899f, 0.899f));
               yield return new WaitForSeconds(0.02f);
            }
         }

         yield return new WaitForSeconds(1.5f);
      }
      
      currentMoveSetCompleted = true;
   }

   private void Move()
   {
      // One random point on each side, with x at least 0.9 from center and y between 0.4 and 0.8.
      var LEFT_SIDE = new Vector3(Random.Range(-1.7f, -0.9f), Random.Range(0.4f, 0.8f));
      var RIGHT_SIDE = new Vector3(Random.Range(0.9f, 1.7f), Random.Range(0.4f, 0.8f));

      // The farther point is chosen, so the boss tends to cross sides; for example, from x = 1.2 a
      // left point is at least 2.1 away in x and a right one at most 0.5.
      if (Mathf.Abs(Vector3.Distance(LEFT_SIDE, transform.position)) >
          Mathf.Abs(Vector3.Distance(RIGHT_SIDE, transform.position)))
         MoveSetup(LEFT_SIDE);
      else
         MoveSetup(RIGHT_SIDE);
   }

   private void MoveToPosition(Vector3 position)
   {
      MoveSetup(position);
   }

   /// <summary>
   /// Records everything MoveTo needs for a time-based Lerp; a call made during a dash restarts it
   /// from the current position.
   /// </summary>
   private void MoveSetup(Vector3 moveVector)
   {
      moveHere = moveVector;
      isMoving = true;
      StartCoroutine(FadeOutBodyFast());
      startTime = Time.time;
      distance = Vector3.Distance(transform.position, moveHere);
      startPosition = transform.position;
      sounds[7].Play();
   }

   private void MoveTo()
   {
      if (isMoving)
      {
         // Elapsed time times speed over distance gives the Lerp fraction; for example, a distance
         // of 2.5 at speed 5 ends after 0.5 s. A move of zero distance divides by zero, and
         // fracJourney then becomes infinity or NaN.
         float fracJourney = ((Time.time - startTime) * moveSpeed / distance);
         transform.position = Vector3.Lerp(startPosition, moveHere, fracJourney);

         // Lerp clamps the fraction to 1, so the last frame lands exactly on moveHere; each
         // earlier frame leaves a squidBossFade trail object 0.16 above the body.
         if (fracJourney >= 1)
         {
            isMoving = false;
            StartCoroutine(FadeInBodyFast());
         }
         else
            Instantiate(squidBossFade, transform.position + new Vector3(0, 0.16f, 0), Quaternion.identity);
      }
   }

   public void SpawnEyes()
   {
      if (!isDead)
      {
         // Slots are overwritten without destroying the previous eyes; FadeOut runs KillEyes
         // before FadeIn calls this again.
         eyes[0] = Instantiate(pinkEye, transform.position, Quaternion.identity);
         eyes[1] = Instantiate(pinkEye, transform.position, Quaternion.identity);
         eyes[2] = Instantiate(pinkEye, transform.position, Quaternion.identity);
         eyes[3] = Instantiate(pinkEye, transform.position, Quaternion.identity);
         eyes[4] = Instantiate(pinkEye, transform.position, Quaternion.identity);
         eyes[5] = Instantiate(pinkEye, transform.position, Quaternion.identity);
         eyes[6] = Instantiate(pinkEye, transform.position, Quaternion.identity);
         eyes[7] = Instantiate(pinkEye, transform.position, Quaternion.identity);

         for (int i = 0; i < eyes.Length; i++)
         {
            // Origin angles step by 0.8: 0, 0.8, ..., 5.6 for the eight eyes.
            eyes[i].SendMessage("SetOriginAngle", i * 0.8f);
            eyes[i].SendMessage("SetCenter", transform.position);
         }
      }
   }

   public void SpawnFastEyes()
   {
      if (!isDead)
      {
         eyes[0] = Instantiate(pinkEye, transform.position, Quaternion.identity);
         eyes[1] = Instantiate(pinkEye, transform.position, Quaternion.identity);
         eyes[2] = Instantiate(pinkEye, transform.position, Quaternion.identity);
         eyes[3] = Instantiate(pinkEye, transform.position, Quaternion.identity);
         eyes[4] = Instantiate(pinkEye, transform.position, Quaternion.identity);
         eyes[5] = Instantiate(pinkEye, transform.position, Quaternion.identity);
         eyes[6] = Instantiate(pinkEye, transform.position, Quaternion.identity);
         eyes[7] = Instantiate(pinkEye, transform.position, Quaternion.identity);

         for (int i = 0; i < eyes.Length; i++)
         {
            // Same layout as SpawnEyes but set through the Eye component directly, with faster
            // rotation, 10 health and a smaller offset modifier; pinkEye must carry Eye.
            var eye = eyes[i].GetComponent<Eye>();
            eye.SetOriginAngle(i * 0.8f);
            eye.SetCenter(transform.position);
            eye.rotateSpeed = 2.5f;
            eye.health = 10;
            eye.offsetModifier = 0.75f;
         }
      }
   }

   private IEnumerator KillEyes()
   {
      for (int i = 0; i < eyes.Length; i++)
      {
         // Destroyed eyes read as false and are skipped; each living one gets 10 damage, one per
         // frame.
         if (eyes[i])
         {
            eyes[i].SendMessage("Damage", 10f);
            yield return null;
         }
      }
   }

   public void UpdateEyes()
   {
      for (int i = 0; i < eyes.Length; i++)
      {
         // Keeps the eyes centered on the boss as it moves.
         if (eyes[i])
            eyes[i].SendMessage("UpdateCenter", transform.position);
      }
   }

   private void Fall(bool falling)
   {
      if (falling)
      {
         // Moves fallSpeed units per call, plus a sideways wobble that depends on height; when not
         // falling, it floats instead.
         transform.Translate(new Vector3(0, fallSpeed, 0));
         transform.Translate(0.001f * Mathf.Sin(9 * transform.position.y), 0, 0);
      }

      else
         SineFloat();
   }

   IEnumerator BezierFall()
   {
      for (int k = 0; k < 2; k++)
      {
         // Rebuilt from the current position, so the two passes chain into a drop of 1.5 units.
         var vectors = GetBezierSineCurve();

         // About 200 steps of 0.005 per pass, at most one per frame, stopping early on death.
         for (float i = 0.0f; i <= 1 && !isDead; i += 0.005f)
         {
            transform.position = BezierCurveManager.HandleBezierCurveMovement(vectors[0], vectors[1], vectors[2], vectors[3], i);

            yield return new WaitForSeconds(0.001f);
         }
      }
   }

   private Vector3[] GetBezierSineCurve()
   {
      // Start and end points are 0.75 apart vertically; the two middle points pull the path right,
      // then left.
      return new[]
      {
            transform.position, 
            transform.position + new Vector3(0.5f, 0, 0),
            transform.position + new Vector3(-0.5f, -0.75f, 0), 
            transform.position + new Vector3(0 , -0.75f, 0)
      };
   }

   private bool LoopWhileAliveArray(GameObject[] args)
   {
      // A destroyed GameObject converts to false, so this returns true while any entry still
      // exists and false for an empty array.
      foreach (var arg in args)
         if (arg)
            return true;

      return false;
   }

   private bool LoopWhileAlive(List<GameObject> args)
   {
      // Same test as LoopWhileAliveArray, for a list.
      foreach (var arg in args)
         if (arg)
            return true;

      return false;
   }

   private void SineFloat()
   {
      // Vertical step of 0.001 × sin(1.5 t) per call, repeating every 2π / 1.5 ≈ 4.19 s.
      transform.Translate(new Vector3(0, 0.001f * Mathf.Sin(6 * (Time.time / 4)), 0));
   }

   public override void Damage(float damage)
   {
      // The check comes before subtracting, so one hit can take health well under the threshold
      // before this gate applies.
      if ((health <= (maxHealth * 0.3f)) && !hasSpawnedFinalForm)
      {
         StartCoroutine(Flash());
         return;
      }

      health -= damage;
      
      PlayEnemyHitSound();

      UpdateHealthBar(health);

      if (health <= 0 && !isDead)
      {
         isDead = true;
         // Restores full alpha in case death lands mid-fade.
         sr.material.color = new Color(1, 1, 1, 1);

         if (sounds[4].isPlaying) // stop the laser sound if we kill him while he's blinking
            sounds[4].Stop();

         laserScript.isFiring = false;
         laserScript1.isFiring = false;

         FadeOutHealthBar();
         
         HandleScore(score);
         HandleWeaponPickups(dropRate, 10);

         circle.enabled = false;
         animator.SetBool("isDead", true);
      }
      else
         StartCoroutine(Flash());
   }

   private IEnumerator Flash()
   {
      for (int i = 0; i < 2; i++)
      {
         // The material's shader must have _FlashAmount; two on-off pulses take about 0.14 s.
         sr.material.SetFloat("_FlashAmount", 1);
         yield return new WaitForSeconds(0.035f);
         sr.material.SetFloat("_FlashAmount", 0);
         yield return new WaitForSeconds(0.035f);
      }
   }

   public void HandleSquidBossDeathFromFinalForm()
   {
      FadeOutBossMusic();
      ReleaseBullets();
   }

   public override IEnumerator ExplodeFromParent(GameObject explosionPointsGroup)
   {
      // Flicker lasts count × interval, so 20 points give 0.6 s; the yield waits until the
      // explosion coroutine finishes.
      float explosionInterval = 0.03f;
      List<Transform> shuffledExplosionPoints = GetExplosionPointsFromParent(explosionPointsGroup);

      StartCoroutine(Flicker(shuffledExplosionPoints.Count * explosionInterval));
      yield return StartCoroutine(_explosionController.Explode(_explosionController.explosionPoolMedium, shuffledExplosionPoints, explosionInterval, explosionColor));
   }
}
