/*
 * A short-lived trail sprite. Spawners call Init right after Instantiate to tint it. If
 * isShrinking is set, Start runs Shrink, which scales x and y down in steps and then destroys the
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfterSpread : MonoBehaviour {
    public float shrinkTime = 0.25f;
    public bool isShrinking;
    SpriteRenderer sr;

    // Start is called before the first frame update
    void Start()
    {
        if (isShrinking)
            StartCoroutine ("Shrink");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Init(Color color){
        sr = GetComponent <SpriteRenderer> ();
        sr.color = color;
    }

    IEnumerator Shrink () {
        // Five steps of 0.75 leave about 0.237 of the starting x and y scale (0.75^5). Z is left
        // unchanged, and the object is destroyed after about five shrinkTime waits.
        for(int i = 0; i < 5; i++)
        {
            transform.localScale = new Vector3 (transform.localScale.x * 0.75f, transform.localScale.y * 0.75f, transform.localScale.z);
            yield return new WaitForSeconds (shrinkTime);
        }
        Destroy (this.gameObject);
    }
}
