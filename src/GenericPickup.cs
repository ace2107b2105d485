/*
 * A collectible that spins, pulses in scale and blinks between its color and white. It can also
 * drift toward the player and despawn on a timer. SetDrop picks grey, red or green, which sets the
 * color and starts trail spawning. Touching the player triggers the level manager's upgrade and
 * passes half of energyAmount to the matching player energy setter. It then plays the pickup sound
 * and destroys the parent after a second. The isDead flag is set only in Death, and it ends the
 * Bob, Blink and SpawnTrails loops at their next check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenericPickup : MonoBehaviour
{
    public Color color;
    public Color grey;
    public Color red;
    public Color green;

    public float energyAmount = 2f;

    public float despawnTime = 3f;
    public float floatSpeed = 5f;
    public float rotationSpeed = 2f;

    Color white = Color.white;

    Rigidbody2D rb;
    BoxCollider2D box;
    CircleCollider2D circle;
    SpriteRenderer sr;
    Animator animator;

    AudioSource pickUp;

    GameObject player;
    
    public bool autoMoveTowardsPlayer;
    public bool willDespawn;

    bool moveTowardsPlayer;

    bool isDead;
    bool isGrey;
    bool isRed;
    bool isGreen;

    public GameObject trail;

    public const string GREY = "grey";
    public const string RED = "red";
    public const string GREEN = "green";

    Player actualPlayer;

    /// <summary>
    /// When non-empty, Start applies it through SetDrop, so a pickup can get a drop type without
    /// other code calling SetDrop.
    /// </summary>
    [SerializeField] string _testDropType = "";

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        box = GetComponent<BoxCollider2D>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        pickUp = GetComponent<AudioSource>();

        // Blink later restores sr.color from color, so a color changed by SetDrop shows after the
        // next blink.
        sr.color = color;

        player = GameObject.FindGameObjectWithTag("Player");
        // Without a Player-tagged object, player stays null and CheckToMoveTowardsPlayer does
        // nothing.
        if(player)
        {
            actualPlayer = player.GetComponent<Player>();
        }

        transform.rotation = Quaternion.Euler(0, 0, Random.Range(-180f, 180f));

        StartCoroutine("Bob");
        StartCoroutine("Blink");

        if(willDespawn)
        {
            StartCoroutine("Despawn");
        }

        if(_testDropType.Length > 0)
        {
            SetDrop(_testDropType);
        }
    }

    public void Init()
    {

    }

    public void SetDrop(string drop)
    {
        // Any string other than the three constants sets no flag and keeps the color, but trails
        // still start.
        switch(drop)
        {
            case "grey":
            isGrey = true;
            color = grey;
            break;
            
            case "red":
            isRed = true;
            color = red;
            // Red and green also tint the second SpriteRenderer found on this object and its
            // children; grey leaves it unchanged.
            GetComponentsInChildren<SpriteRenderer>()[1].color = red;
            break;
            case "green":
            isGreen = true;
            color = green;
            GetComponentsInChildren<SpriteRenderer>()[1].color = green;
            break;

        }
        
        StartCoroutine("SpawnTrails");
    }

    // Update is called once per frame
    void Update()
    {
        CheckToMoveTowardsPlayer();   
    }

    void CheckToMoveTowardsPlayer()
    {
        if(autoMoveTowardsPlayer && player)          
        {
            // The else-if is the exact negation, so the flag is true only while the player is
            // ready, alive and not shooting, and false otherwise.
            if(!actualPlayer.GetIsShooting() && !actualPlayer.GetIsDead() && actualPlayer.GetIsReady())
            {
                moveTowardsPlayer = true;
            }
            else if(actualPlayer.GetIsShooting() || actualPlayer.GetIsDead() || !actualPlayer.GetIsReady())
            {
                moveTowardsPlayer = false;   
            }
        }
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
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so rotationSpeed 2 turns the
        // body 2 degrees per second.
        rb.MoveRotation(rb.rotation + rotationSpeed * Time.deltaTime);
    }

    void LerpTowardsPlayer()
    {
        // MoveTowards never overshoots. For example, floatSpeed 5 with a 0.02 s step moves at most
        // 0.1 units per step.
        transform.position = Vector3.MoveTowards(transform.position, player.transform.position, floatSpeed * Time.deltaTime);
    }

    IEnumerator Bob()
    {
        Vector3 size = new Vector3(0.25f, 0.25f, 0.25f);
        while(!isDead)
        {
            // Adding and then subtracting 0.25 each second makes the scale alternate between its
            // start value and start plus 0.25 on every axis.
            transform.localScale = transform.localScale + size;
            yield return new WaitForSeconds(1f);
            transform.localScale = transform.localScale - size;
            yield return new WaitForSeconds(1f);
        }
    }

    IEnumerator Blink()
    {
        while(!isDead)
        {
            yield return new WaitForSeconds(0.5f);
            sr.color = white;
            yield return new WaitForSeconds(0.5f);
            sr.color = color;
        }
    }

    IEnumerator SpawnTrails()
    {
        while(!isDead)
        {            
            // Each trail copy is tinted with the current color at the moment it spawns.
            yield return new WaitForSeconds(Random.Range(0.25f, 0.55f));
            Instantiate(
                    trail, 
                    transform.position, 
                    Quaternion.Euler(0, 0, 0)).GetComponent<SpriteRenderer>().color = color;
        }
    }

    IEnumerator Despawn()
    {
        yield return new WaitForSeconds(despawnTime);
        // Ten hidden-then-shown cycles of 0.1 s each give two seconds of blinking after
        // despawnTime; then the parent is destroyed.
        for(int i = 0; i < 10; i++)
        {
            sr.enabled = false;
            yield return new WaitForSeconds(0.1f);
            sr.enabled = true;
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(transform.parent.gameObject);

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            actualPlayer = GetActualPlayer();
            // The level manager is looked up once, on the first player contact, and cached for
            // later pickups.
            if(playerLevelManager == null)
            {
                playerLevelManager = FindObjectOfType<PlayerLevelManager>();
            }
            playerLevelManager.HandlePlayerUpgrade();

            // If SetDrop was never called, no flag is set and no energy is given, though the
            // upgrade call above still runs.
            if(isGrey)
            {
                HandleGrey();
            }
            else if(isRed)
            {
                HandleRed();
            }
            else if(isGreen)
            {
                HandleGreen();
            }

            pickUp.Play();
            // A despawn blink must not show it again or destroy it before the sound is done.
            StopCoroutine("Despawn");
            // Turning off the box collider stops further player contacts from collecting this
            // pickup again, and hiding the sprite makes it vanish while the sound plays.
            box.enabled = false;
            sr.enabled = false;
            StartCoroutine("Death");
        }
    }

    PlayerLevelManager playerLevelManager;

    Player GetActualPlayer()
    {
        return player.GetComponent<Player>();
    }

    void HandleGrey()
    {
        if(actualPlayer)
        {
            // With the default energyAmount of 2, the player receives 1.
            actualPlayer.SetEnergy(energyAmount / 2);  
            actualPlayer.StartFlash(); 
        }
    }

    void HandleRed()
    {
        if(actualPlayer)
        {
            actualPlayer.SetHoningEnergy(energyAmount / 2);
            actualPlayer.StartFlash();
        }
    }

    void HandleGreen()
    {
        if(actualPlayer)
        {
            actualPlayer.SetDroneEnergy(energyAmount / 2);
            actualPlayer.StartFlash();
        }
    }

    IEnumerator Death()
    {
        isDead = true;
        // Also hides the second renderer, which carries the red or green tint.
        GetComponentsInChildren<SpriteRenderer>()[1].enabled = false;
        // The one-second wait gives the pickup sound time to play before the parent, and this
        // object with it, is destroyed.
        yield return new WaitForSeconds(1);
        Destroy(transform.parent.gameObject);
    }   
}
