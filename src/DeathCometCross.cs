/*
 * Fades a cross in, drops three swords from just above it two seconds apart, then stops its
 * particles, fades out and removes itself after a further 5 s.
 */
using System.Collections;
using UnityEngine;

public class DeathCometCross : MonoBehaviour
{
    private const int SWORDS_TO_SPAWN = 3;

    private SpriteRenderer sr;
    private ParticleSystem particles;
    public GameObject sword;
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        particles = GetComponent<ParticleSystem>();
        StartCoroutine("Attack");
    }

    IEnumerator Attack()
    {
        // Alpha goes from 0 to 1 in 11 steps 0.1 s apart, about 1.1 s.
        for (int i = 0; i <= 10; i++)
        {
            sr.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        for (int i = 0; i < SWORDS_TO_SPAWN; i++)
        {
            yield return new WaitForSeconds(2f);
            Instantiate(sword, transform.position + new Vector3(0f, 0.055f, 0f), Quaternion.identity);
        }
        
        particles.Stop();

        for (int i = 10; i >= 0; i--)
        {
            sr.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
        
        yield return new WaitForSeconds(5f);
        
        Destroy(gameObject);
    }
    
    
}
