// The squid's heart (nothing in the game spawns it now): it glides to the middle, sprays pink spreads, and its death
// goes back to the title.
using UnityEngine;

public static partial class Bosses
{
    static GameObject BuildSquidHeart()
    {
        SquidHeart heart = Prefabs.Make<SquidHeart>("Squid Heart", Enemy.ENEMY_TAG, null, typeof(CircleCollider2D));
        GameObject go = heart.gameObject;
        // Its collider opens only once it has settled.
        heart.enableColliderOnVisible = false;
        // The spray, the heartbeat (stopped on death) and the death cry.
        go.AddComponent<AudioSource>();
        go.AddComponent<AudioSource>();
        go.AddComponent<AudioSource>();
        heart.pinkSpread = Enemies.Spread();
        heart.explosions = new[] { ExplosionSprite() };
        Drops(heart);
        return go;
    }
}
