/*
 * Shakes the camera by jittering its local position around a resting point for a set time. A
 * weaker request gives way to a stronger shake already running.
 */
using UnityEngine;

public class ScreenShakeController : MonoBehaviour
{
    private const float DefaultMagnitude = .015f;
    private const float DefaultDuration = 0.2f;

    [SerializeField]
    private bool isScreenShakeEnabled = true;

    [SerializeField]
    private Transform cameraTransform;

    [SerializeField]
    private bool isShaking;

    private float _shakeDuration;
    private float _shakeMagnitude = 0.7f;
    /// <summary>
    /// Resting position that the shake jitters around and restores; it is recaptured on enable.
    /// </summary>
    private Vector3 _initialPosition;

    private PauseManager _pauseManager;

    private void Awake()
    {
        _pauseManager = FindObjectOfType<PauseManager>();
        _initialPosition = cameraTransform.localPosition;
    }

    void OnEnable()
    {
        _initialPosition = cameraTransform.localPosition;
    }

    void Update()
    {
        // While paused, the camera stays wherever the last shake frame left it.
        if (!isShaking || _pauseManager.isPaused)
            return;

        if (_shakeDuration > 0)
        {
            // Each frame picks a fresh offset within a sphere of radius _shakeMagnitude.
            cameraTransform.localPosition = _initialPosition + Random.insideUnitSphere * _shakeMagnitude;
            _shakeDuration -= Time.deltaTime;
        }
        else
        {
            _shakeDuration = 0f;
            _shakeMagnitude = 0f;
            cameraTransform.localPosition = _initialPosition;
            isShaking = false;
        }
    }

    private void InitializeShake(float duration, float magnitude)
    {
        if (!isScreenShakeEnabled) return;

        _shakeDuration = duration;
        _shakeMagnitude = magnitude;
        isShaking = true;
    }

    public void TriggerShake(float duration = DefaultDuration, float magnitude = DefaultMagnitude, bool priorityShake = false)
    {
        if (!isScreenShakeEnabled)
        {
            return;
        }
        
        // Both sides of the | are evaluated. Example: during a 0.02 shake, a 0.015 request is
        // ignored, an equal 0.02 request restarts it, and priorityShake always restarts it.
        if (!BiggerShakeIsOccuring(magnitude) | priorityShake)
        {
            InitializeShake(duration, magnitude);
        }
    }

    private bool BiggerShakeIsOccuring(float magnitude)
    {
        return isShaking && _shakeMagnitude > magnitude;
    }
}
