/*
 * An enemy bullet that circles a movable center point, which an owner updates through
 * UpdateTarget. Each frame Spin advances angle and sets the position to center plus a
 * distance-length offset. While it is alive, SpawnAfterSpread can drop tinted AfterSpread copies
 * behind it. A collision damages Player or Ally objects and destroys it at once. Otherwise Die
 * hides it after 10 seconds and destroys it two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CirclingSpread : MonoBehaviour
{
    public Vector3 center;
    public float rotateSpeed = 0.5f;
    public GameObject afterSpread;
    public Color afterSpreadColor;
    public bool useAfterSpread = true;

    /// <summary>
    /// Radians, read by Spin. Angle 0 puts the bullet straight above center, and a growing angle
    /// turns it clockwise.
    /// </summary>
    float angle;
    float distance = 0.1f;
    bool isDead;
    
    // Start is called before the first frame update
    void Start()
    {
        if (useAfterSpread && afterSpread)
            StartCoroutine ("SpawnAfterSpread");

        StartCoroutine ("Die");
    }

    // Update is called once per frame
    void Update()
    {
        Spin ();
    }

    public void UpdateTarget(Vector3 newTarget){
        center = newTarget;
    }

    public void SetOriginAngle(float x){
        angle = x;
    }

    public void SetDistance(float x){
        distance = x;
    }

    IEnumerator SpawnAfterSpread () {
        // The loop ends once isDead is set, either by a collision or by Die. After Die's fade
        // starts, no more trail copies are made.
        while (!isDead) {
            yield return new WaitForSeconds (0.05f);

            // Each copy is jittered by up to 0.01 on x and y so the trail looks uneven.
            GameObject g = Instantiate (afterSpread, 
                                        transform.position - new Vector3(Random.Range(-0.01f, 0.01f), Random.Range(-0.01f,0.01f),0), 
                                        Quaternion.identity); 
            g.GetComponent<AfterSpread> ().Init (afterSpreadColor);
            }
    }

    /* collisions */
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
        // isDead is set before Destroy so the trail loop has its stop flag set too.
        isDead = true;
        Destroy(gameObject);
    }

    private void Spin(){
        angle += rotateSpeed * Time.deltaTime;
        
        // Example: with angle π/2 and distance 0.1, offset is (0.1, 0, 0), so the bullet sits
        // directly right of center.
        Vector3 offset = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0) * distance;
        
        transform.position = center + offset;
    }

    IEnumerator Die (){
        yield return new WaitForSeconds (10f);
        isDead = true;

        // Each component is null-checked, so Die still runs on prefabs that lack particles, a
        // collider or a sprite.
        ParticleSystem particles = GetComponentInChildren<ParticleSystem>();
        if(particles != null)
        {
            particles.Stop();
        }
        CircleCollider2D circle = GetComponent<CircleCollider2D>();
        if(circle != null)
        {
            circle.enabled = false;
        }
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if(sr != null)
        {
            sr.enabled = false;
        }
        // The two-second wait lets the stopped particles fade before the object goes.
        yield return new WaitForSeconds (2f);
        Destroy (this.gameObject);
    }
}
