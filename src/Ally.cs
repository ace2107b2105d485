/*
 * Lets a friendly unit die once when damaged. Start caches the sprite, animator, main camera and
 * audio sources; Damage starts the Death coroutine, which sets the animator flag, plays the death
 * sound, waits deathAnimationLength seconds, hides the sprite and destroys the object.
 */
using System.Collections;
using UnityEngine;

public class Ally : MonoBehaviour
{
    public bool isDead = false;
    private SpriteRenderer baseSr;
    private Animator baseAnimator;
    private GameObject baseCamera;
    private AudioSource[] baseSounds;
    public float deathAnimationLength = 0.333f;

    void Start()
    {
        baseSr = GetComponent<SpriteRenderer>();
        baseAnimator = GetComponent<Animator>();
        baseCamera = GameObject.FindGameObjectWithTag("MainCamera");
        baseSounds = GetComponents<AudioSource>();
    }

    public virtual void Damage()
    {
        if (!isDead)
        {
            // Setting the flag before starting the coroutine makes later hits do nothing, so Death
            // runs at most once.
            isDead = true;
            StartCoroutine("Death");
        }
    }

    public virtual IEnumerator Death()
    {
        baseAnimator.SetBool("isDead", true);
        PlayDeathSFX();
        yield return new WaitForSeconds(deathAnimationLength);
        baseSr.enabled = false;
        Destroy(this.gameObject);
    }

    public virtual void PlayDeathSFX() {
        // Only the first AudioSource on the object counts as the death sound; with none attached,
        // nothing plays.
        if (baseSounds != null && baseSounds.Length > 0 && baseSounds[0] != null) {
            baseSounds[0].Play();
        }
    }
}
