/*
 * A debris piece that picks a random sprite and color, may snap to a random quarter turn, is
 * pushed upward with a random sideways lean, and is destroyed after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gib : MonoBehaviour
{
    public float minForce;
    public float maxForce;

    public GameObject trail;

    public float force = 3;
    public bool randomRotation;
    public bool randomForce;

    public Color color = Color.white;

    public Sprite[] sprites;

    Rigidbody2D rb;
    SpriteRenderer sr;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        sr.sprite = sprites[Random.Range(0, sprites.Length)];
        sr.color = color;
        if(randomRotation)
        {
            // Random.Range(1, 5) returns 1 to 4. Since 4 matches no case, one roll in four keeps
            // the current rotation.
            switch(Random.Range(1, 5))
            {
                case 1:
                transform.rotation = Quaternion.Euler(0, 0, 90);
                break;
                case 2:
                transform.rotation = Quaternion.Euler(0, 0, 180);
                break;
                case 3:
                transform.rotation = Quaternion.Euler(0, 0, 270);
                break;
                
            }
        }

        if(randomForce)
        {
             // The direction has x in -1 to 1 and y fixed at 1, so the push always has an upward
             // part. Both parts are scaled by a random value between minForce and maxForce.
             rb.AddForce(
                new Vector3(
                    Random.Range(-1f, 1f), 
                    1f, 
                    0f
                ) * Random.Range(minForce, maxForce)
            );
        }
        else
        {
             rb.AddForce(
                new Vector3(
                    Random.Range(-1f, 1f), 
                    1f, 
                    0f
                ) * force
            );
        }

        StartCoroutine("Death");
    }

    public void SetColor(Color color)
    {
        sr.color = color;
    }

    /// <summary>
    /// The force is applied once in Start, so this only matters when called before Start runs and
    /// randomForce is off.
    /// </summary>
    public void SetForce(float force)
    {
        this.force = force;
    }

    IEnumerator Death()
    {
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }
}
