/*
 * A charging bomb. Over three seconds it steps its animator through phase2, phase3 and phase4. It
 * then fades out the first AudioSource, plays the second, fires bombShot, and destroys itself
 * three seconds later. The object needs at least two AudioSource components.
 */
using System.Collections;
using UnityEngine;

public class MegaBomb : MonoBehaviour
{
    public UbhShotCtrl bombShot;
    public float centerAngle;
    private Animator animator;
    private AudioSource[] audio;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        audio = GetComponents<AudioSource>();
        StartCoroutine(ChargeAndFire());
    }

    private IEnumerator ChargeAndFire()
    {
        yield return new WaitForSeconds(1f);
        animator.SetBool("phase2", true);
        yield return new WaitForSeconds(1f);
        animator.SetBool("phase3", true);
        yield return new WaitForSeconds(1f);
        animator.SetBool("phase4", true);
        StartCoroutine(FadeOutSound());
        // audio[1] must exist, or this step fails before the shot fires.
        audio[1].Play();
        bombShot.StartShotRoutine(0.0f);
        yield return new WaitForSeconds(3f);
        GameObject.Destroy(gameObject);
    }

    private IEnumerator FadeOutSound()
    {
        while (audio[0].volume > 0)
        {
            // Drops 0.01 per wait. From volume 1, that is about 100 steps, or roughly one second
            // or more depending on frame timing.
            audio[0].volume -= 0.01f;
            yield return new WaitForSeconds(0.01f);
        }
    }
}
