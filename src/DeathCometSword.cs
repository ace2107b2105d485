/*
 * Animates a summoned sword against the DeathComet in the scene: Start caches components and runs
 * FadeIn, which chains into Spin, which ends by destroying the object. The sword fades in, turns
 * toward the comet, stabs only while isDead is false, then fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathCometSword : MonoBehaviour
{
    private SpriteRenderer sr;
    private ParticleSystem particles;
    private AudioSource audio;
    private DeathComet deathComet;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        particles = GetComponent<ParticleSystem>();
        audio = GetComponent<AudioSource>();
        deathComet = FindObjectOfType<DeathComet>();
        StartCoroutine("FadeIn");
    }

    IEnumerator FadeIn()
    {
        // Eleven steps raise alpha from 0 to 1 over about 1.1 seconds.
        for (int i = 0; i <= 10; i++)
        {
            sr.color = new Color(1, 1, 1, 0.1f*i);
            yield return new WaitForSeconds(0.1f);
        }
        particles.Play();
        StartCoroutine("Spin");
    }

    IEnumerator Spin()
    {
        // Target and angle are read once, so the sword aims where the comet stood when Spin began.
        Vector3 target = deathComet.transform.position; //position to move towards at the end
        Vector3 dir = new Vector3(target.x - transform.position.x, target.y - transform.position.y, target.z - transform.position.z);
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        //rotate sword to face towards the target
        for (float i = 0; i < 1 && !deathComet.isDead; i += 0.02f)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), i);
            yield return new WaitForSeconds(0.001f);
        }

        target += new Vector3(-0.01f, 0.01f, 0); //final destination

        //move forward to stab the target
        if (!deathComet.isDead)
        {
            // The stab is started on the comet before the sword moves.
            deathComet.StartHeadStab();
            audio.Play();
            for (float i = 0; i < 1; i += 0.1f)
            {
                transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, target, i);
                yield return new WaitForSeconds(0.001f);
            }
        }

        //fade out sword
        for (int i = 10; i >= 0; i--)
        {
            sr.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
