/*
 * Pupil of a bull frog eye. While the eye is alive it follows the player within a small box around
 * its starting point; once BullFrogEye sets isDead it traces a figure-eight around
 * originTransform. It spins while firing its UbhShotCtrl shot. Its fades are driven by the eye,
 * and all motion halts while the PauseManager reports a pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Iris : MonoBehaviour
{
    public float originalRotation;
    public bool isDead;
    public Transform originTransform;
    public UbhShotCtrl irisRandomAimingShot;

    public float reach = 0.25f;
    int increment = 105;
    /// <summary>
    /// While spinning, rotation grows by 105 degrees per frame and is written as the z Euler angle.
    /// </summary>
    int rotation = 1;
    private Vector2 origin;
    private GameObject player;
    private SpriteRenderer sr;
    private Animator animator;
    private bool isSpinning;
    private PauseManager pauseManager;
    private float figureEightSpeed = 40;
    private float xScale = 0.125f;
    private float yScale = 0.125f;

    // Start is called before the first frame update
    void Start()
    {
        // origin is captured once here, so tracking stays centred on the start point even as the
        // eye bobs. FigureEight instead follows originTransform's current position.
        origin = originTransform.position;
        player = GameObject.FindGameObjectWithTag("Player");
        sr = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
    }

    public void TriggerFadeIn()
    {
        // This may run before Start, so the renderer is fetched and made transparent here.
        if (sr == null)
        {
            sr = GetComponent<SpriteRenderer>();
            sr.color = new Color(1, 1, 1, 0f);
        }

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

    public void TriggerFadeOut()
    {
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeOut()
    {
        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1, 1, 1, .1f * i);

            yield return new WaitForSeconds(.1f);
        }
    }

    public void IrisRandomAimingShot()
    {
        // The shot routine starts with no delay. Spinning continues until StopSpinning resets the
        // angle to originalRotation.
        irisRandomAimingShot.StartShotRoutine(0f);

        StartSpinning();
    }

    public void StartSpinning()
    {
        animator.SetBool("isSpinning", true);
        isSpinning = true;
    }

    public void StopSpinning()
    {
        isSpinning = false;
        animator.SetBool("isSpinning", false);
        gameObject.transform.eulerAngles = new Vector3(0, 0, originalRotation);
    }

    private bool GameIsPaused()
    {
        if (pauseManager == null)
        {
            // The PauseManager is found lazily on first use and then cached.
            pauseManager = FindObjectOfType<PauseManager>();
        }

        return pauseManager.isPaused;
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameIsPaused())
        {
            if (!isDead)
            {
                HandleMovement();
            }
            else
            {
                FigureEight();
            }

            if (isSpinning)
            {
                rotation += increment;
                this.gameObject.transform.eulerAngles = new Vector3(0, 0, rotation);
            }
        }
    }

    private void HandleMovement()
    {
        Vector2 direction = new Vector2(player.transform.position.x, player.transform.position.y) - origin;

        // Each axis is clamped to −1..1 and then scaled by reach, so the range is a square, not a
        // circle. For example, a player offset of (5, −0.5) becomes (1, −0.5) × 0.25 = (0.25,
        // −0.125).
        if (direction.x > 1) {
            direction.x = 1;
        }
        else if (direction.x < -1) {
            direction.x = -1;
        }

        if (direction.y > 1) {
            direction.y = 1;
        } 
        else if (direction.y < -1) {
            direction.y = -1;
        }

        transform.position = origin + new Vector2(direction.x * reach, direction.y * reach);
    }

    private void FigureEight()
    {
        // x oscillates as sin(20t) and y as −sin(40t), each scaled by 0.125. Because y runs at
        // twice the frequency of x, the path traces a figure-eight.
        Vector3 figureEightMove = (Vector3.right * Mathf.Sin((Time.timeSinceLevelLoad / 2) * figureEightSpeed)) * xScale - (Vector3.up * Mathf.Sin(Time.timeSinceLevelLoad * figureEightSpeed)) * yScale;
        transform.position = originTransform.position + figureEightMove;
    }
}
