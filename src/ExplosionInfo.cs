/*
 * Carries the parameters of one explosion burst for ExplosionManager: a centre, a count, a scatter
 * radius, a tint and an optional fixed prefab index, where -1 means pick at random.
 */
using UnityEngine;

public class ExplosionInfo
{
    private Vector3 position;
    private int numberOfExplosions;
    private float range;
    private int explosionToSpawn;
    private Color color = Color.white;

    public ExplosionInfo()
    {

    }

    /// <summary>
    /// This overload and the next set explosionToSpawn to -1. The parameterless constructor leaves
    /// it at 0, which ExplosionManager treats as a fixed index.
    /// </summary>
    public ExplosionInfo(Vector3 position, int numberOfExplosions, float range)
    {
        this.position = position;
        this.numberOfExplosions = numberOfExplosions;
        this.range = range;
        this.explosionToSpawn = -1;
    }

    public ExplosionInfo(Vector3 position, int numberOfExplosions, float range, Color color)
    {
        this.position = position;
        this.numberOfExplosions = numberOfExplosions;
        this.range = range;
        this.color = color;
        this.explosionToSpawn = -1;
    }

    public ExplosionInfo(Vector3 position, int numberOfExplosions, float range, Color color, int explosionToSpawn)
    {
        this.position = position;
        this.numberOfExplosions = numberOfExplosions;
        this.range = range;
        this.color = color;
        this.explosionToSpawn = explosionToSpawn;
    }

    public Vector3 GetPosition()
    {
        return position;
    }

    public Vector3 GetPositionWithinRange()
    {
        // Picks a random point in a disc of radius range around the centre, so range 0.2 keeps
        // each blast within 0.2 units.
        return position + (Vector3)Random.insideUnitCircle * range;
    }

    public int GetNumberOfExplosions()
    {
        return numberOfExplosions;
    }

    public Color GetColor()
    {
        return color;
    }

    public int GetExplosionToSpawn()
    {
        return explosionToSpawn;
    }
}
