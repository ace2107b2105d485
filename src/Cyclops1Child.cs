/*
 * Visible, hittable body of Cyclops1: it stays hidden, untouchable and unanimated for waitTime
 * seconds, then appears and tells its parent to StartSpawn. Hits it receives go to the parent's
 * Damage, and contact with Player or Ally objects sends them Damage with no argument.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cyclops1Child : Enemy
{
    public float waitTime;

    private SpriteRenderer sr;
    private BoxCollider2D box;
    private Animator animator;

    public Cyclops1Child() {
        this.health = 0f;
        this.isDead = false;
        healable = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();

        sr.enabled = false;
        box.enabled = false;
        animator.enabled = false;

        StartCoroutine("WaitTime");
    }

    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(waitTime);

        sr.enabled = true;
        box.enabled = true;
        animator.enabled = true;

        transform.parent.gameObject.SendMessage("StartSpawn");
    }

    public void Damage(float damage) {
        // Health here stays 0; all damage is tracked by the parent.
        transform.parent.gameObject.SendMessage("Damage", damage);
    }

    public void SetWaitTime(float x) {
        waitTime = x;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
    }
}
