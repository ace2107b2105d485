// Stand-in for Uni Bullet Hell's UbhObjectPool: the scene's pool of bullet copies, made from each shot's bullet prefab and reused once released.
using System.Collections.Generic;
using UnityEngine;

public sealed class UbhObjectPool : UbhMonoBehaviour
{
    private static UbhObjectPool s_instance;
    private readonly List<UbhBullet> _bullets = new List<UbhBullet>();

    // The scene's pool, made on first use when the scene has none.
    internal static UbhObjectPool Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<UbhObjectPool>();
            }
            if (s_instance == null)
            {
                s_instance = new GameObject("UbhObjectPool").AddComponent<UbhObjectPool>();
            }
            return s_instance;
        }
    }

    // Every bullet in flight goes back to the pool (or is destroyed).
    public void ReleaseAllBullet(bool destroy = false)
    {
        _bullets.RemoveAll(b => b == null);
        foreach (UbhBullet bullet in _bullets.ToArray())
        {
            if (destroy)
            {
                Destroy(bullet.gameObject);
                _bullets.Remove(bullet);
            }
            else if (bullet.gameObject.activeSelf)
            {
                Release(bullet);
            }
        }
    }

    // A free copy of prefab (or a new one) at position, active and moving along angle (degrees, 0 = up, counter-clockwise).
    internal UbhBullet Fire(GameObject prefab, Vector3 position, float angle, float speed, float waveSpeed = 0f, float waveRangeSize = 0f)
    {
        _bullets.RemoveAll(b => b == null);
        UbhBullet bullet = _bullets.Find(b => b.prefab == prefab && !b.gameObject.activeSelf);
        if (bullet == null)
        {
            GameObject copy = Instantiate(prefab, position, Quaternion.identity);
            copy.transform.parent = transform;
            bullet = copy.GetComponent<UbhBullet>();
            if (bullet == null)
            {
                bullet = copy.AddComponent<UbhBullet>();
            }
            bullet.prefab = prefab;
            _bullets.Add(bullet);
        }
        else
        {
            bullet.transform.position = position;
            bullet.gameObject.SetActive(true);
        }
        bullet.Fire(this, angle, speed, waveSpeed, waveRangeSize);
        return bullet;
    }

    internal void Release(UbhBullet bullet)
    {
        bullet.gameObject.SetActive(false);
    }
}
