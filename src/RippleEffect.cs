using UnityEngine;

/// <summary>
/// A ripple drawn over the camera's image while enabled. A new ripple starts at ripplePosition
/// (viewport coordinates, 0 to 1) every dropInterval seconds and its ring grows at waveSpeed; the
/// ripple material reads the centre and the ring's radius.
/// </summary>
public class RippleEffect : MonoBehaviour
{
    public Material rippleMaterial;
    public Vector2 ripplePosition;
    public float dropInterval = 0.5f;
    public float waveSpeed = 1.25f;

    Vector2 _center;
    float _radius;
    float _timer;

    void OnEnable()
    {
        // The first ripple starts in the next Update, once the caller has set ripplePosition.
        _timer = dropInterval;
    }

    void Update()
    {
        _timer += Time.deltaTime;
        _radius += waveSpeed * Time.deltaTime;

        if (_timer >= dropInterval)
        {
            _timer = 0;
            _center = ripplePosition;
            _radius = 0;
        }

        if (rippleMaterial)
        {
            rippleMaterial.SetFloat("_CenterX", _center.x);
            rippleMaterial.SetFloat("_CenterY", _center.y);
            rippleMaterial.SetFloat("_Radius", _radius);
        }
    }
}
