/*
 * Owns two explosion pools that survive scene loads, and spawns tinted explosions from them either
 * singly or in timed sequences.
 */
using System.Collections;
using System.Collections.Generic;
using CandyCoded;
using UnityEngine;

public class ExplosionController : MonoBehaviour
{
    public GameObjectPoolReference explosionPoolSmall;

    public GameObjectPoolReference explosionPoolMedium;

    private void Awake()
    {
        PopulateExplosionPools();
    }

    private void PopulateExplosionPools()
    {
        CreatePool(explosionPoolSmall);
        CreatePool(explosionPoolMedium);
    }

    private void CreatePool(GameObjectPoolReference poolReference)
    {
        // A pool reference named "Small" gets a root object "Small Pool". Finding that object
        // means an earlier controller already populated it, so a reloaded scene reuses the pool.
        var poolName = $"{poolReference.name} Pool";

        if (GameObject.Find(poolName) == null)
        {
            GameObject parent = new GameObject(poolName);
            poolReference.parentTransform = parent.transform;

            poolReference.Populate();
            DontDestroyOnLoad(poolReference.parentTransform.gameObject);
        }
    }

    public IEnumerator Explode(GameObjectPoolReference explosionPoolReference, List<Transform> transforms, float waitTime,
        Color color)
    {
        foreach (var t in transforms)
        {
            Explode(t, explosionPoolReference, color);
            // The wait also follows the last explosion, so the coroutine ends waitTime after it.
            yield return new WaitForSeconds(waitTime);
        }
    }

    public void Explode(Transform transform, GameObjectPoolReference explosionPoolReference, Color color)
    {
        GameObject instance = explosionPoolReference.Spawn(transform.position, Quaternion.identity);
        // Spawn may return nothing, so both the instance and its Explosion component are checked.
        if (instance)
        {
            Explosion explostion = instance.GetComponent<Explosion>();
            if (explostion)
            {
                explostion.SetColor(color);
            }
        }
    }

    public void ReleaseExplosion(GameObject toRelease)
    {
        // The caller does not say which pool the object came from, so it is handed to both.
        explosionPoolSmall.Release(toRelease);
        explosionPoolMedium.Release(toRelease);
    }
}
