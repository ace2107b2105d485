/*
 * An enemy that crosses the screen along its own x axis with a slight vertical wobble. It drops
 * one ward when it passes the object named "Nibiru" and removes itself after 16 seconds. A lethal
 * hit adds its score and destroys it at once; smaller hits make it flash.
 */
using System.Collections;
using UnityEngine;

public class Healer : Enemy
{
    public float speed = 5f;
    public GameObject ward;
    public int score = 100;
    private SpriteRenderer sr;
    private GameObject nibiru;
    private bool wardDropped;
    private bool isDead;
    private float direction;

    public Healer() {
        health = 3f;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        nibiru = GameObject.Find("Nibiru");
        StartCoroutine("Die");
    }

    void Update()
    {
        Vector3 translation = Vector3.right * 1 * speed * Time.deltaTime;
        // Translate works in local space, so the 180-degree turn from SetDirection(-1) reverses
        // the motion. The y offset of 0.001·cos(10x) per frame produces the wobble.
        transform.Translate(new Vector3(translation.x, 0.001f * Mathf.Cos(10 * transform.position.x), 0));

        if (!wardDropped) {
            // The drop window is 0.6 units wide and centred on Nibiru's x. wardDropped limits the
            // drop to one ward.
            if (transform.position.x > nibiru.transform.position.x - .3 && transform.position.x < nibiru.transform.position.x + .3) {
                Instantiate(ward, transform.position, Quaternion.identity);
                wardDropped = true;
            }
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();

        if (health <= 0f && !isDead) {
            GameVarsObject.Score += score;
            isDead = true;
            Destroy(this.gameObject);
        } else {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++) {
            sr.enabled = false;
            yield return new WaitForSeconds(.025f);
            sr.enabled = true;
            yield return new WaitForSeconds(.025f);
        }
    }

    public void SetDirection(int dir) {
        // Only -1 changes anything; any other value leaves the rotation as it is.
        if (dir == -1) {
            transform.rotation = Quaternion.Euler(0f, 0f, 180f);
        }
    }

    IEnumerator Die() {
        yield return new WaitForSeconds(16f);
        Destroy(this.gameObject);
    }
}
