/*
 * Chain enemy segments: a leader sweeps to random heights alternately just past either side at x =
 * ±3.2, and each follower holds 0.1 units from its leader with a cosine wobble. A follower whose
 * leader is destroyed promotes itself, transforms and starts firing. On lethal damage a segment
 * explodes, drops a pickup, scores and runs a revenge pattern to completion, then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Caterpillar : Enemy
{
    public bool isLeader;
    public bool movingRight;
    /// <summary>
    /// Reference to the segment ahead; Unity's null check on a destroyed object makes Update
    /// promote this segment to leader.
    /// </summary>
    public Caterpillar leader;
    public GameObject yellowBullet;
    public GameObject spread;
    public float score;
    private SpriteRenderer sr;
    private BoxCollider2D box;
    private Animator animator;
    private Vector3 nextPos;
    private bool readyToMove = true;
    private GameObject player;
    private GameObject camera;
    private AudioSource[] sounds;
    [SerializeField] private UbhShotCtrl _revengeShot;

    public float speed = 5f;

    public Caterpillar()
    {
        health = 5f;
        dropRate = 2.5f;
        isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
        sounds = GetComponents<AudioSource>();
        player = GameObject.Find("Player");
        camera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    float GetPlayersAngle()
    {
        if(player != null)
        {
            Vector2 target = transform.position - player.transform.position;
            // Vector2.Angle is unsigned, so the sign comes from height: player directly above
            // gives target (0, -d), angle 90, sign -1, result -90.
            float sign = transform.position.y < player.transform.position.y ? -1f : 1f;
            return Vector2.Angle(-Vector2.right, target) * sign;
        } else
        {
            return 0f;
        }
        
    }

    IEnumerator Shoot()
    {
        yield return new WaitForSeconds(2f);
        // This loop keeps going while this caterpillar lives and the player exists.
        while(!isDead && player != null)
        {
            //! Prevent shoot off screen
            bool shouldShoot = true;
            // Segments outside x in [-1.8, 1.8] skip firing and re-check after 1 s, so they hold
            // fire near the ±3.2 turn points.
            if (transform.position.x < -1.8f || transform.position.x > 1.8f) {
                shouldShoot = false;
            }

            if (shouldShoot && player != null) {
                var caterpillarParent = GetComponentInParent<CaterpillarParent>();
                if (null != caterpillarParent) {
                    caterpillarParent.GetChildrenNumber();
                }

                ubhShotCtrl.StartShotRoutine();

                // Waits for the whole pattern to finish before the random 3 to 6 s pause, so
                // volleys never overlap.
                yield return new WaitUntil(() => !ubhShotCtrl.shooting);
                yield return new WaitForSeconds(Random.Range(3f, 6f));

            } else {
                yield return new WaitForSeconds(1f);
            }
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // The animator's transform flag is the run-once guard: setup, the sorting bump and the
        // shoot loop start only on the first frame the segment is leader.
        if (isLeader && !animator.GetBool("transform")) {
            animator.SetBool("transform", true);
            StartCoroutine("Transform");
            sr.sortingOrder += 2;
            StartCoroutine("Shoot");
        }

        if(leader == null && !isLeader)
        {
            isLeader = true;
        }
    }

    IEnumerator Transform()
    {
        yield return new WaitForSeconds(0.84f);
        DestroyChildOutline();
    }

    void DestroyChildOutline()
    {
        Transform[] children = GetComponentsInChildren<Transform>();

        for (var i = 0; i < children.Length; i++)
        {
            if (children[i].tag == "Outline")
            {
                Destroy(children[i].gameObject);
            }
        }        
    }

    void HandleNextPostion()
    {
        if (!movingRight) {
            // Targets sit at x = ±3.2 with a random height between -0.7 and 1.
            nextPos =  new Vector3(-3.2f, Random.Range(-.7f, 1f), 0 );
        } else {
            nextPos =  new Vector3(3.2f, Random.Range(-.7f, 1f), 0 );
        }
    }

    void FixedUpdate() {
        if (!isDead) {
            if (!isLeader && leader != null) {
                if (leader.transform.position.x > transform.position.x) {
                    movingRight = true;
                } else {
                    movingRight = false;
                }
                // Places the follower on the line from its leader to itself at exactly 0.1 units
                // away, so spacing stays fixed however the leader moves.
                transform.position = (transform.position - leader.transform.position).normalized * 0.1f + leader.transform.position; 
                transform.Translate(new Vector3(0, 0.0025f * Mathf.Cos(10 * transform.position.x), 0));
            } else {
                if (readyToMove) {
                    HandleNextPostion();
                    readyToMove = false;
                }

                transform.position = Vector3.MoveTowards(transform.position, nextPos, speed * Time.deltaTime);
                transform.Translate(new Vector3(0, 0.005f * Mathf.Cos(10 * transform.position.x), 0));
                // Arrival within 0.05 units picks a new target next step and flips direction,
                // giving the back-and-forth sweep.
                if (Vector3.Distance(nextPos, transform.position) < 0.05f) {
                    readyToMove = true;
                    movingRight = !movingRight;
                }
            }
        }
    }

    //GetNextPosition() DEBUGGNIG method
    public Vector3 GetNextPosition()
    {
        return nextPos;
    }

    //Damage(float) overwrite
    public override void Damage(float damage) {
        this.health -= damage;
        PlayEnemyHitSound();
        if (this.health <= 0f && !isDead) {
            isDead = true;
            box.enabled = false;
            StartCoroutine(Die());
            DestroyChildOutline();
        } else {
            StartCoroutine(Flash());
        }
    }

    IEnumerator Die() {
        // Explosion, pickups and score happen at once; the GameObject stays until the revenge
        // pattern ends, since destroying it would stop this coroutine.
        _explosionController.Explode(transform, _explosionController.explosionPoolSmall, this.explosionColor);

        HandleWeaponPickups(1);
        HandleScore(score);

        _revengeShot.StartShotRoutine();
        yield return new WaitUntil(() => !_revengeShot.shooting);

        Destroy(this.gameObject);
    }
}
