using UnityEngine;

/// <summary>
/// A background whose texture scrolls down the screen, and which sets the planets falling past it.
/// </summary>
public class ScrollingBackground : MonoBehaviour
{
    private const string TEX_OFFSET_PROPERTY = "_MainTex";

    public float scrollSpeed = 0.01f;
    public float planetFallSpeed = 0.51f;

    Renderer _renderer;
    Vector2 _offset;

    void Awake()
    {
        _renderer = GetComponent<Renderer>();
    }

    void Update()
    {
        // Wraps into 0 to 1, the texture repeating.
        _offset.y = Mathf.Repeat(_offset.y + scrollSpeed * Time.deltaTime, 1);

        if (_renderer)
        {
            _renderer.material.SetTextureOffset(TEX_OFFSET_PROPERTY, _offset);
        }
    }

    /// <summary>
    /// The first planet starts on screen and the rest follow from the spawner's own timer, all at
    /// this background's fall speed. Debris spawns on its own.
    /// </summary>
    public void InitializePlanets(PlanetSpawner planetSpawner, DebrisSpawner debrisSpawner)
    {
        planetSpawner.InitializeFirstPlanet(planetFallSpeed);
        planetSpawner.StartSpawningPlanets();
    }
}
