/*
 * A gun spawned by DeathComet in Phase3 fades in, fires one bullet with a muzzle flash, tells its
 * boss to play the head-shot reaction, recoils and fades away. Meanwhile it bobs on its own sine
 * wave every frame. deathComet must be set before Shoot runs; DeathComet assigns it right after
 * Instantiate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class DeathCometGun : MonoBehaviour
{
    private SpriteRenderer sr;
    private Animator animator;
    private ParticleSystem particleSystem;
    private AudioSource audio;
    
    private GameObject camera;

    public GameObject gunFlash;
    public GameObject deathCometGunBullet;
    public ParticleSystem deathCometBulletParticle;
    public DeathComet deathComet;
    
    
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        particleSystem = GetComponent<ParticleSystem>();
        audio = GetComponent<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        
        StartCoroutine("FadeIn");
    }

    private IEnumerator FadeIn()
    {
        for (int i = 0; i <= 10; i++)
        {
            sr.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        StartCoroutine("Shoot");
    }

    private IEnumerator Shoot()
    {
        yield return new WaitForSeconds(1.5f);
        // If the boss died during the wait, the shot is skipped and the gun only fades out.
        if (!deathComet.isDead)
        {
            audio.Play();
            deathCometBulletParticle.Play();
            animator.SetBool("isShooting", true);
            Instantiate(deathCometGunBullet, transform.position + new Vector3(0.45f, 0.22f, 0f), Quaternion.identity);
            // The flash gets the gun's parent rather than the gun, so it does not recoil with the
            // gun.
            Instantiate(gunFlash, transform.position + new Vector3(0.44f, 0.25f, 0f), Quaternion.identity).transform
                .parent = transform.parent;
            // Recoil target: 0.2 left of the gun and tilted to 35 degrees, reached over 10 steps.
            Vector3 destination = transform.position - new Vector3(0.2f, 0f, 0f);
            Quaternion rotationDestination = Quaternion.Euler(0f, 0f, 35f);
            particleSystem.Stop();
            yield return new WaitForSeconds(0.1f);
            // Called 0.1 s after firing, so the head reaction starts just after the bullet leaves.
            deathComet.StartHeadShot();
            for (float i = 0; i < 1f; i += 0.1f)
            {
                transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, i);
                transform.rotation = Quaternion.Lerp(transform.rotation, rotationDestination, i);
                yield return new WaitForSeconds(0.001f);
            }
        }

        for (int i = 10; i >= 0; i--)
        {
            sr.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
        
        Destroy(gameObject);
    }

    void Update()
    {
        SineMovement();
    }

    private void SineMovement()
    {
        // Runs every frame in Update with frequency 2.2, unlike the boss's FixedUpdate bob at 2.
        transform.Translate(new Vector3(0f, 0.0025f * Mathf.Sin(2.2f * Time.time), 0f));
    }
}
