/*
 * Moves a sword projectile that damages the Player and Ally objects it touches. A normal sword
 * launches itself at the player on Start, turns toward them, starts its trailing bullet emitter
 * and grows to full size, then destroys itself after deathTime seconds. A tinySword only grows and
 * waits for StartTinySwordMovement to launch it along its facing and start the same timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathCometSwordProjectile : MonoBehaviour
{
    public float force = 5;
    public float deathTime = 5;
    private Rigidbody2D rb;
    private Player player;
    /// <summary>
    /// Index into the object's AudioSource array, so the object needs at least two of them.
    /// </summary>
    private static int FLY = 1;
    private UbhShotCtrl swordBulletTrail;
    private AudioSource[] audio;
    public bool tinySword = false;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        player = FindObjectOfType<Player>();
        swordBulletTrail = GetComponentInChildren<UbhShotCtrl>();
        audio = GetComponents<AudioSource>();

        if (!tinySword)
        {
            //find direction and apply force
            Vector3 direction = (player.transform.position - transform.position).normalized;
            rb.AddForce(direction * force);

            //make the sword face the player
            transform.LookAt2D(player.transform.position);

            //make the trail bullet face opposite the sword
            swordBulletTrail.m_shotList[0].m_shotObj.GetComponent<UbhRandomShot>().m_randomCenterAngle = transform.eulerAngles.z + 90;
            swordBulletTrail.StartShotRoutine(0);

            //scale up
            StartCoroutine("ScaleUp");
            StartCoroutine("Die");
        }
        else
        {
            StartCoroutine("ScaleUp");
        }
    }

    /// <summary>
    /// Relies on Start having cached rb, audio and the trail, so it must be called after Start has
    /// run.
    /// </summary>
    public void StartTinySwordMovement()
    {
            rb.AddForce(transform.right * force);
            audio[FLY].Play();
            swordBulletTrail.m_shotList[0].m_shotObj.GetComponent<UbhRandomShot>().m_randomCenterAngle = transform.eulerAngles.z + 90;
            swordBulletTrail.StartShotRoutine(0);
            StartCoroutine("Die");
    }

    IEnumerator ScaleUp()
    {
        // Scale rises from 0 to 1 in 11 steps over about 0.1 seconds.
        for(int i = 0; i <= 10; i++)
        {
                float scale = 0.1f * i;
                transform.localScale = new Vector3(scale, scale, scale);
                yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator Die()
    {
        yield return new WaitForSeconds(deathTime);
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
    }
}
