/*
 * Pairs one explosion variant's Animator with the renderer that Explosion tints.
 */
using UnityEngine;

public class ExplosionSprite : MonoBehaviour
{
    public Animator animator;

    public SpriteRenderer spriteRenderer;
}
