/*
 * Boss eye that fades in, then loops through three attack forms until it is killed. Each
 * FormNAttack ends by starting NextForm, which plays the body's phase animation, advances
 * currentForm with wrap-around and starts the next attack by name. The body and shield renderers
 * fade along with it, and the child lightning starts once the fade-in completes. Most spawn steps
 * check isDead so a killed boss stops attacking, while ExplodeFromParent runs the death sequence
 * and then destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class VakternEye : Boss
{
    private Animator animator;
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private ParticleSystem particleSystem;
    private GameObject camera;
    private VakternLightning lightning;

    public float score = 0f;
    public SpriteRenderer vakternsBodySr;
    public Animator vakternsBodyAnimator;
    public bool changingForms = false;
    private int currentForm = 1;
    public SpriteRenderer vakternsShieldSr;
    private bool enableSineMovment = true;
    public AudioSource formSwitchSound;

    public UbhShotCtrl form1ShotCtrl;
    public UbhShotCtrl form2ShotCtrl;
    public UbhShotCtrl form3ShotCtrl;

    public GameObject explosionShotObj;
    public List<Vector2> explosionShotSpawnLocations;
    public GameObject vakternShotObj;   
    public List<Vector2> vakternShotSpawnLocations;
    public List<Vector2> vakternShotDropSpawnLocations;
    
    public ParticleSystem lightningParticles;
    public ParticleSystem circleParticles;
    public ParticleSystem bodyParticles1;
    public ParticleSystem bodyParticles2;

    public VakternEye()
    {
        health = 50f;
        isDead = false;
    }

    private void Start()
    {
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        particleSystem = GetComponent<ParticleSystem>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        lightning = GetComponentInChildren<VakternLightning>();
        
        // The collider stays off so the boss can't be hit while invisible; FadeIn turns it back
        // on.
        circle.enabled = false;

        // Enemy
        DisplayHealthBar();
        DisplayBossName();
        PlayBossMusic(bossMusic, 0.25f);
        StartCoroutine(FadeIn());
    }

    private void FixedUpdate()
    {
        if (!isDead)
            SineMovement();
    }

    private void SineMovement()
    {
        // Runs per physics step: 0.0025 * sin(2t) per step gives a vertical bob that repeats every
        // π seconds.
        if(enableSineMovment)
            this.transform.Translate(new Vector3(0f, 0.0025f * Mathf.Sin(2 * Time.time), 0f));
    }

    private IEnumerator FadeIn()
    {
        sr.material.color = new Color(1, 1, 1, 0f);
        vakternsBodySr.material.color = new Color(1, 1, 1, 0f);
        vakternsShieldSr.material.color = new Color(1, 1, 1, 0f);
        yield return new WaitForSeconds(1.5f);

        // After 1.5 s fully transparent, eleven steps raise alpha from 0 to 1.0 in 0.1 increments,
        // about 1.1 s in all.
        for (int i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            vakternsBodySr.material.color = new Color(1, 1, 1, 0.1f * i);
            vakternsShieldSr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        lightningParticles.Play();
        circleParticles.Play();
        bodyParticles1.Play();
        
        StartCoroutine(Blink());
        lightning.StartShockRoutine();
        // Hits become possible and the attack loop begins only once the fade-in has finished.
        circle.enabled = true;
        StartCoroutine(Form1Attack());
    }


    private IEnumerator FadeOut()
    {
        // Eleven steps from alpha 1.0 down to 0 at 0.35 s each, about 3.9 s.
        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            vakternsBodySr.material.color = new Color(1, 1, 1, 0.1f * i);
            vakternsShieldSr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.35f);
        }
    }

    /// <summary>
    /// Three seconds after an attack, the body holds its phase-change state for 1 s with the switch
    /// sound, then currentForm advances 1→2→3→1.
    /// </summary>
    private IEnumerator NextForm()
    {
        yield return new WaitForSeconds(3f);
        if (!isDead)
        {
            TriggerNextForm(true);
            formSwitchSound.Play();
        }

        yield return new WaitForSeconds(1f);
        if (!isDead)
        {
            TriggerNextForm(false);
        }
        
        // The counter advances even after death, but the next attack starts only while the boss is
        // alive.
        currentForm = currentForm >= 3 ? 1 : currentForm + 1;
        
        if (!isDead)
        {
            if (currentForm == 2)
            {
                // Form 2 lands at a random x in [-1, -0.5] or [0.5, 1] and keeps its y.
                transform.position = UnityEngine.Random.Range(0, 2) == 0 ? new Vector3(UnityEngine.Random.Range(-1f, -0.5f), transform.position.y, 0f) : new Vector3(UnityEngine.Random.Range(0.5f, 1f), transform.position.y, 0f);
            }
            else if (currentForm == 3)
            {
                // Form 3 jumps to the side opposite where form 2 left it; form 1 recentres itself
                // at x = 0.
                if (transform.position.x > 0f)
                {
                    transform.position = new Vector3(UnityEngine.Random.Range(-1f, -0.5f), transform.position.y, 0f);
                }
                else
                {
                    transform.position = new Vector3(UnityEngine.Random.Range(0.5f, 1f), transform.position.y, 0f);
                }
            }
            // Resolved by name, so Form1Attack to Form3Attack must keep exactly this naming
            // pattern.
            StartCoroutine("Form" + currentForm + "Attack");
        }
    }

    private IEnumerator Form1Attack()
    {
        bodyParticles1.Play();
        bodyParticles2.Stop();
        
        // Body particles
        var textureSheet = bodyParticles1.textureSheetAnimation;
        // Form 1 pins the body particle sheet to a fixed frame; Form2Attack sets it to 1.
        textureSheet.frameOverTime = 0f;

        // Rotation
        vakternsBodySr.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        transform.position = new Vector3(0f, transform.position.y, 0f);
        
        yield return new WaitForSeconds(1f);

        if (!isDead)
        {
            form1ShotCtrl.StartShotRoutine();
        }
        // Each spawned ExplosionShot gets a centre angle 45° further around. With four locations,
        // the first sweep uses 45, 90, 135 and 180, with 0.2 s between them.
        float centerAngle = 45f;

        foreach (Vector2 explosionShotSpawnLocation in explosionShotSpawnLocations)
        {
            // After death the body and its 0.2 s wait are skipped, so the sweep finishes at once.
            if (!isDead)
            {
                Instantiate(explosionShotObj, transform.position + (Vector3)explosionShotSpawnLocation, Quaternion.identity).GetComponent<ExplosionShot>().centerAngle = centerAngle;
                centerAngle += 45f;
                yield return new WaitForSeconds(0.2f);
            }
        }

        yield return new WaitForSeconds(1f);
        
        // reverse locations
        explosionShotSpawnLocations.Reverse();
        centerAngle = -45f;

        foreach (Vector2 explosionShotSpawnLocation in explosionShotSpawnLocations)
        {
            if (!isDead)
            {
                Instantiate(explosionShotObj, transform.position + (Vector3)explosionShotSpawnLocation, Quaternion.identity).GetComponent<ExplosionShot>().centerAngle = centerAngle;
                centerAngle -= 45f;
                yield return new WaitForSeconds(0.2f);
            }
        }
        StartCoroutine(NextForm());
    }

    private IEnumerator Form2Attack()
    {
        // Body particles
        var textureSheet = bodyParticles1.textureSheetAnimation;
        textureSheet.frameOverTime = 1f;
        
        yield return new WaitForSeconds(1f);

        // Shoot 1
        for (int i = 0; i < 4 && !isDead; i++)
        {
            if (!isDead)
            {
                form2ShotCtrl.StartShotRoutine();
            }
            yield return new WaitForSeconds(1f);
        }

        // Rain down explosion shots
        foreach (Vector2 spawnPointOffset in vakternShotSpawnLocations)
        {
            if (!isDead)
            {
                // Each offset spawns a mirrored pair, at position + offset and position - offset,
                // with 0.1 s per pair. These shots get no gravity setting, so each one drifts up
                // or down at random.
                Instantiate(vakternShotObj, transform.position + (Vector3)spawnPointOffset, Quaternion.identity);
                Instantiate(vakternShotObj, transform.position - (Vector3)spawnPointOffset, Quaternion.identity);
                yield return new WaitForSeconds(0.1f);
            }
        }
        
        StartCoroutine(NextForm());
    }

    private IEnumerator Form3Attack()
    {
        // Body particles
        bodyParticles1.Stop();
        bodyParticles2.Play();
        
        yield return new WaitForSeconds(1f);

        // Four volleys with 2 s gaps between them and none after the last, so 6 s in all before
        // the drop.
        for (int i = 0; i < 4 && !isDead; i++)
        {
            if (!isDead)
            {
                form3ShotCtrl.StartShotRoutine();
            }

            if (i < 3)
                yield return new WaitForSeconds(2f);
        }

        // Rain down some explosion shots
        foreach (Vector2 spawnPointOffset in vakternShotDropSpawnLocations)
        {
            if (!isDead)
            {
                // Drop locations are world coordinates mirrored across x = 0, not offsets from the
                // eye, and each shot falls at gravity scale 0.4.
                Instantiate(vakternShotObj, new Vector3(-spawnPointOffset.x, spawnPointOffset.y, 0f), Quaternion.identity).GetComponent<VakternShot>().SetGravityScale(0.4f);
                Instantiate(vakternShotObj, new Vector3(spawnPointOffset.x, spawnPointOffset.y, 0f), Quaternion.identity).GetComponent<VakternShot>().SetGravityScale(0.4f);
                yield return new WaitForSeconds(0.2f);
            }
        }
        
        StartCoroutine(NextForm());
    }

    private IEnumerator Blink()
    {
        // Re-arms itself after each blink with a random 0.3 to 2.2 s gap until the boss dies.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 2.2f));
        if (!isDead)
        {
            animator.SetTrigger("triggerBlink");
            StartCoroutine(Blink());
        }
    }

    private void TriggerNextForm(bool isNextPhase)
    {
        vakternsBodyAnimator.SetBool("isNextPhase", isNextPhase);
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        // The bar is updated before the death check, so it also receives the final, possibly
        // negative, value.
        UpdateHealthBar(health);

        // Once isDead is set, any further hits land in the else branch and only flash.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            animator.SetBool("isFlashing", true);
            vakternsBodyAnimator.SetBool("isDead", true);
            FadeOutHealthBar();
            Explode();
        }
        else
        {
            StartCoroutine(Flash());
        }
    }

    public override void FlashTint(bool flash)
    {
        sr.material.SetFloat("_FlashAmount", flash ? 1f : 0);
        vakternsBodySr.material.SetFloat("_FlashAmount", flash ? 1f : 0);
    }

    public override IEnumerator ExplodeFromParent(GameObject explosionPointsGroup)
    {
        float explosionDelay = 0.125f;
        
        // Drops, score, music fade, particle stop and bullet release all happen before the
        // explosion chain starts.
        HandleWeaponPickups(dropRate, 12);
        HandleScore(score);
        FadeOutBossMusic();
        StopParticles();
        ReleaseBullets();
            
        // Explosions
        List<Transform> explosionPoints = GetExplosionPointsFromParent(explosionPointsGroup);
        StartCoroutine(FadeOut());
        // Unparented so the boss explosion object is not destroyed together with this one at the
        // end.
        bossExplosion.transform.parent = null;
        bossExplosion.SetActive(true);
        
        // Flicker lasts as long as the chain: 16 points at 0.125 s give 2 s.
        StartCoroutine(Flicker(explosionPoints.Count * explosionDelay));
        // Destroy waits until the explosion controller's routine has finished.
        yield return StartCoroutine(_explosionController.Explode(_explosionController.explosionPoolMedium, explosionPoints, explosionDelay, explosionColor));
        Destroy(gameObject);
    }

    private void StopParticles()
    {
        lightningParticles.Stop();
        circleParticles.Stop();
        bodyParticles1.Stop();
        bodyParticles2.Stop();
    }
}
