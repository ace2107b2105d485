using UnityEngine;

public class Stringer : Enemy {


    /// <summary>
    /// Marked healable, unlike UmbrellaFish.
    /// </summary>
    public Stringer() {
        health = 10f;
        isDead = false;
        healable = true;
    }

    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
