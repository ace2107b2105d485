using System.Collections;
using UnityEngine;

/// <summary>
/// At zero health it stays in the scene hidden and passable, so Heal can restore it.
/// </summary>
public class Block : MonoBehaviour
{
    public float health = 5f;
    private float maxHealth;
    private SpriteRenderer spriteRenderer;
    private BoxCollider2D box;

    // Start is called before the first frame update
    void Start()
    {
        // The starting health is the cap for Heal.
        maxHealth = health;
        spriteRenderer = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (health <= 0f)
        {
            spriteRenderer.enabled = false;
        }
    }

    public void Damage(float damage) {
        health -= damage;

        if (health <= 0f) {
            // As a trigger, the block stops blocking collisions while it is destroyed.
            box.isTrigger = true;
        }

        // StartCoroutine fails on an inactive object.
        if (gameObject.activeSelf) {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash()
    {
        // Two off/on blinks of 0.025 s each, 0.1 s in total.
        for (int i = 0; i < 2; i++) {
            spriteRenderer.enabled = false;
            yield return new WaitForSeconds(.025f);
            spriteRenderer.enabled = true;
            yield return new WaitForSeconds(.025f);
        }
    }

    /// <summary>
    /// It becomes solid and visible again once its health is above zero, whatever it was before.
    /// </summary>
    public void Heal(float amount) {
        health += amount;
        if (health > maxHealth) {
            health = maxHealth;
        }
        if (health > 0f) {
            spriteRenderer.enabled = true;
            box.isTrigger = false;
        }
    }
}
