/*
 * Steers a group of CirclingSpread children. Start finds the Player, gives itself one push toward
 * it, and passes its distance to every child. Each Update then hands the children its own position
 * as their orbit center. Init must run before Start for a custom distance to reach the children,
 * and the group destroys itself after deathTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CirclingSpreadParent : MonoBehaviour
{   
    public float speed = 5f;
    public float deathTime = 10f;
    private CirclingSpread[] spreads;
    GameObject player;
    Rigidbody2D rb;

    float distance = 0.1f;

    public void Init(float dis){
        distance = dis;
    }

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        // Children are gathered once, so any added after Start are not steered.
        spreads = GetComponentsInChildren<CirclingSpread>();
        rb = GetComponent<Rigidbody2D> ();

        if (player)
            rb.AddForce((player.transform.position - transform.position).normalized * speed);

        int index = 0;
        foreach(CirclingSpread c in spreads){
            c.SetDistance (distance);
            index += 1;
        }

        StartCoroutine ("Die");
    }

    // Update is called once per frame
    void Update()
    {
        foreach(CirclingSpread c in spreads){
            c.UpdateTarget (transform.position);
        }
    }

    IEnumerator Die (){
        yield return new WaitForSeconds (deathTime);
        Destroy (gameObject);
    }
}
