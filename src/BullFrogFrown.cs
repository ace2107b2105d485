/*
 * Mouth sprite of the second phase. It fades in on Start, and on StartFadeOut it stops its
 * UbhShotCtrl shot routine and fades out. Unlike the eye parts, it fades through sr.color rather
 * than the material color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BullFrogFrown : MonoBehaviour
{
    private SpriteRenderer sr;
    private Animator animator;
    private bool isOpen;

    public UbhShotCtrl shotController;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();

        sr.color = new Color(1, 1, 1, 0f);

        StartCoroutine("FadeIn");
    }

    IEnumerator FadeIn()
    {
        for (int i = 0; i <= 10; i++)
        {
            sr.color = new Color(1, 1, 1, .1f * i);

            yield return new WaitForSeconds(.1f);
        }
    }

    public void StartFadeOut()
    {
        shotController.StopShotRoutine();
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeOut()
    {
        for (int i = 10; i >= 0; i--)
        {
            sr.color = new Color(1, 1, 1, .1f * i);

            yield return new WaitForSeconds(.1f);
        }
    }

    public void OpenMouth()
    {
        // isOpen stops the trigger from firing again. Every call still starts another ResetOpen,
        // so the first pending one clears the flag one second after the first call.
        if (!isOpen)
        {
            animator.SetTrigger("isOpen");
            isOpen = true;
        }

        StartCoroutine("ResetOpen");
    }

    IEnumerator ResetOpen()
    {
        yield return new WaitForSeconds(1f);

        isOpen = false;
    }
}
