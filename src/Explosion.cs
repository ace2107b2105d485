/*
 * Plays one randomly chosen explosion sprite each time the pooled object is enabled, shakes the
 * camera, and hands itself back to ExplosionController's pools on release.
 */
using System.Collections.Generic;
using CandyCoded;
using UnityEngine;
using UnityEngine.Events;
using MyBox;

public class Explosion : MonoBehaviour
{
    [SerializeField] 
    private List<ExplosionSprite> _explosionSprites;

    private ExplosionController _explosionController;

    private ScreenShakeController _screenShakeController;

    private ExplosionSprite _currentExplosion;

    [SerializeField]
    private bool defaultShake = true;

    /// <summary>
    /// Shown in the inspector only when defaultShake is off, matching the branch in OnEnable that
    /// uses them.
    /// </summary>
    [SerializeField]
    [ConditionalField(nameof(defaultShake), true)]
    private float screenShakeDuration = 0.1f;
    
    [SerializeField]
    [ConditionalField(nameof(defaultShake), true)]
    private float screenShakeMagnitude = 0.01f;

    [SerializeField]
    [ConditionalField(nameof(defaultShake), true)]
    private bool priorityShake = false;
    
    [SerializeField] 
    private UnityEvent _onEnable;

    private void Awake()
    {
        _explosionController = FindObjectOfType<ExplosionController>();
    }

    private void OnEnable()
    {
        _screenShakeController = FindObjectOfType<ScreenShakeController>();
        _onEnable.Invoke();
        // SetColor tints the sprite chosen here, so SetColor is meaningful only after the object
        // has been enabled.
        _currentExplosion = _explosionSprites.Random();
        _currentExplosion.animator.SetTrigger("Explode");

        if (defaultShake)
        {
            // The default shake uses ScreenShakeController's own duration and magnitude.
            _screenShakeController.TriggerShake();
        }
        else
        {
            _screenShakeController.TriggerShake(screenShakeDuration, screenShakeMagnitude, priorityShake);
        }
    }

    public void SetColor(Color color)
    {
        _currentExplosion.spriteRenderer.color = color;
    }

    public void ReleaseExplosion()
    {
        _explosionController.ReleaseExplosion(gameObject);
    }
}
