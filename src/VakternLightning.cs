/*
 * Child lightning effect that, once started, fires a random trigger from formShocks at random
 * intervals of 0.1 to maxShockWaitTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VakternLightning : MonoBehaviour
{
    public float maxShockWaitTime = 2f;
    
    private int currentForm = 0;
    private Animator animator;
    public List<string> formShocks;
    private VakternEye eye;
    
    // Start is called before the first frame update
    void Start()
    {
        eye = GetComponentInParent<VakternEye>();
        animator = GetComponent<Animator>();
    }

    public void StartShockRoutine()
    {
        StartCoroutine(Shock());
    }

    private IEnumerator Shock()
    {
        yield return new WaitForSeconds(Random.Range(0.1f, maxShockWaitTime));
        // Integer Random.Range excludes Count, so every entry can be picked; the list needs at
        // least one name.
        animator.SetTrigger(formShocks[Random.Range(0, formShocks.Count)]);

        // The chain stops once the eye dies or is changing forms; only a new StartShockRoutine
        // call restarts it.
        if (!eye.isDead && !eye.changingForms)
            StartCoroutine(Shock());
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
}
