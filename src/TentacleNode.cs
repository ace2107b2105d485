/*
 * Drives one segment of a tentacle enemy grouped under a shared parent object. A leader picks an
 * entry edge in Start, places the parent there and steers toward a target in FixedUpdate, while
 * other nodes trail their leader. Hits on followers go to headNode, and a destroyed node triggers
 * its previousNode a frame later until the chain reaches the head and the parent is removed.
 */
using System.Collections;
using UnityEngine;

public class TentacleNode : Enemy
{
    private Vector3 nextPos;
    private CircleCollider2D circle;
    private Animator animator;
    private AudioSource audio;
    private SpriteRenderer sr;

    public Transform parent;
    public bool isLeader;
    public TentacleNode leader;
    public TentacleNode previousNode;
    public TentacleNode headNode;
    public SpriteRenderer childSR;

    public float distance = 0.1f;
    public float speed = 0.6f;
    public float radius = 1;
    public int startPositionInt = -1;

    public TentacleNode()
    {
        health = 0;
        isDead = false;
    }

    void Start()
    {
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        audio = GetComponent<AudioSource>();
        sr = GetComponent<SpriteRenderer>();

        //if this node is a leader
        if (isLeader)
        {
            //set start pos.  -1 = undefined, 0 = start right 1 = start left, otherwise start top
            startPositionInt = startPositionInt > -1 ? startPositionInt : Random.Range(0, 4);
            speed = Random.Range(0.6f, 1.0f);

            //start on the right wall
            if (startPositionInt == 0)
            {
                parent.position = new Vector3(Random.Range(6f, 8.5f), Random.Range(-2f, 2f), 0);
                // Heads to x -5 at the mirrored height, e.g. a start at y 1.5 aims at y -1.5.
                nextPos = new Vector3(-5, -parent.position.y, 0);
            }
            //start on the left wall
            else if (startPositionInt == 1)
            {
                parent.position = new Vector3(Random.Range(-6f, -8.5f), Random.Range(-2, 2f), 0);
                nextPos = new Vector3(5, -parent.position.y, 0);
            }
            else
            {
                parent.position = new Vector3(Random.Range(-1f, 4.25f), Random.Range(3, 5f), 0);
                nextPos = GetVector3WithinRangeOfPlayer(FindObjectOfType<Player>().transform.position);
                // Keeps the x of a point within radius of the player and drives the leader to y
                // -4.
                nextPos = new Vector3(nextPos.x, -4, 0);
            }
        }
    }

    //pick a point near the player
    private Vector3 GetVector3WithinRangeOfPlayer(Vector3 playerPosition)
    {
        return FindObjectOfType<Player>().transform.position + (Vector3)Random.insideUnitCircle * radius;
    }

    private void FixedUpdate()
    {
        if (!isDead)
        {
            if (!isLeader && leader != null)
            {
                // Places this node distance away from its leader along the line between them, so
                // the chain trails its leader at a fixed spacing.
                transform.position = (transform.position - leader.transform.position).normalized * distance + leader.transform.position;
                transform.Translate(new Vector3(0, 0.0025f * Mathf.Cos(10 * transform.position.x), 0));
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, nextPos, speed * Time.deltaTime);
                // Translate moves in local space, so the x-based wobble ripples the path;
                // followers use half this amplitude.
                transform.Translate(new Vector3(0, 0.005f * Mathf.Cos(10 * transform.position.x), 0));

                transform.rotation = Quaternion.LookRotation(Vector3.forward, nextPos - transform.position);
                // Reaching within 0.2 of the target removes the whole parent object.
                if (Vector3.Distance(nextPos, transform.position) < 0.2f)
                {
                    Destroy(parent.gameObject);
                }
            }
        }

    }

    public void DamageNoFlash(float damage)
    {
        health -= damage;

        if (health <= 0 && !isDead)
        {
            DestroyNode();
        }
    }

    /// <summary>
    /// Followers pass damage to headNode without flashing it, but every hit still flashes the node
    /// that was struck.
    /// </summary>
    public override void Damage(float damage)
    {
        //if it is the leader, damage normally
        if (isLeader)
        {
            health -= damage;
            
            if (health <= 0 && !isDead)
            {
                DestroyNode();
            }
        }
        //if it is not a leader, damage the head node
        else
        {
            headNode.DamageNoFlash(damage);
        }

        StartCoroutine("Flash");
    }

    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {

            sr.material.SetFloat("_FlashAmount", 1.0f);
            yield return new WaitForSeconds(0.035f);

            sr.material.SetFloat("_FlashAmount", 0.0f);
            yield return new WaitForSeconds(0.035f);
        }
    }

    private void DestroyNode()
    {
        // A node with no previousNode ignores the call, so it never explodes here.
        if (previousNode != null)
        {
            StartCoroutine(SpawnExplosion());
        }
    }

    IEnumerator SpawnExplosion()
    {
        _explosionController.Explode(transform, _explosionController.explosionPoolSmall, explosionColor);
        isDead = true;
        circle.enabled = false;

        //stop particles as it looks disgusting
        ParticleSystem particles = GetComponentInChildren<ParticleSystem>();
        if (particles != null)
        {
            particles.Stop();
        }

        sr.enabled = false;
        childSR.enabled = false;

        // Waiting a frame before the next node makes the chain blow up one node per frame, e.g.
        // with D, C, B before the head: D explodes now, C next frame, B after, then B's
        // previousNode is the head so the parent is removed.
        yield return null;

        //if the node is connected to the head node, destroy the whole tentacle
        if (previousNode == headNode)
        {
            headNode.DestroyParent();
        }
        //destroy the node before this one
        else
        {
            previousNode.DestroyNode();
        }
    }
    private void DestroyParent()
    {
        Destroy(parent.gameObject);
    }
}
