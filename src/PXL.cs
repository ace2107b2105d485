/*
 * A pickup that spins and pulses, and is collected in two trigger contacts. The first player
 * contact swaps the circle collider for the box collider and starts pulling the pickup toward the
 * player each physics step. A second contact through the box disables it and destroys the parent
 * shortly after.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PXL : MonoBehaviour
{
    public float rotationSpeed = 2f;
    public float floatSpeed = 5f;

    Rigidbody2D rb;
    CircleCollider2D circle;
    BoxCollider2D box;
    Animator animator;

    GameObject player;

    bool moveTowardsPlayer;
    bool isDead;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        circle = GetComponent<CircleCollider2D>();
        box = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
        player = GameObject.FindGameObjectWithTag("Player");

        transform.rotation = Quaternion.Euler(0, 0, Random.Range(-180f, 180f));

        StartCoroutine("Bob");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate()
    {
        Spin();

        if(moveTowardsPlayer)
        {
            LerpTowardsPlayer();
        }
    }
    void Spin()
    {
        rb.MoveRotation(rb.rotation + rotationSpeed * Time.deltaTime);
    }

    void LerpTowardsPlayer()
    {
        // Lerp covers a fixed fraction of the remaining distance each step. For example,
        // floatSpeed 5 with a 0.02 s step closes 10% per step, so the pickup slows as it nears the
        // player.
        transform.position = Vector3.Lerp(transform.position, player.transform.position, floatSpeed * Time.deltaTime);
    }

    IEnumerator Bob()
    {
        Vector3 size = new Vector3(0.25f, 0.25f, 0.25f);
        while(!isDead)
        {
            transform.localScale = transform.localScale + size;
            yield return new WaitForSeconds(1f);
            transform.localScale = transform.localScale - size;
            yield return new WaitForSeconds(1f);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            if(!moveTowardsPlayer)
            {
                moveTowardsPlayer = true;
                // After the swap, only contact with the box collider can trigger the second,
                // collecting branch.
                circle.enabled = false;
                box.enabled = true;
            }
            else
            {
                box.enabled = false;   
                // Disabling the box first keeps further contacts from starting Death again during
                // its 0.05 s wait.
                StartCoroutine("Death");
            }
        }
    }

    IEnumerator Death()
    {
        yield return new WaitForSeconds(0.05f);
        Destroy(transform.parent.gameObject);
    }
}
