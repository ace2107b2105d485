// Stand-in for Uni Bullet Hell's UbhBullet: moves a pooled bullet along its angle (weaving when given a wave) and returns it to the pool when it leaves the view or touches the Player/Ally.
using UnityEngine;

public sealed class UbhBullet : UbhMonoBehaviour
{
    // How far past the camera's view a bullet may go before it is taken back.
    private const float ScreenMargin = 2f;

    internal GameObject prefab;
    private UbhObjectPool _pool;
    private float _angle;
    private float _speed;
    private float _waveSpeed;
    private float _waveRangeSize;
    private float _time;
    private bool _hit;

    internal void Fire(UbhObjectPool pool, float angle, float speed, float waveSpeed, float waveRangeSize)
    {
        _pool = pool;
        _angle = angle;
        _speed = speed;
        _waveSpeed = waveSpeed;
        _waveRangeSize = waveRangeSize;
        _time = 0f;
        _hit = false;
        transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }

    private void Update()
    {
        if (_hit || IsOffScreen(transform.position))
        {
            _pool.Release(this);
            return;
        }
        _time += Time.deltaTime;
        // A wave swings the heading by up to half the range either side of the angle.
        float heading = _angle + _waveRangeSize / 2f * Mathf.Sin(_time * _waveSpeed);
        transform.rotation = Quaternion.Euler(0f, 0f, heading);
        transform.position += Direction(heading) * _speed * Time.deltaTime;
    }

    // Released in the next Update, so the other side still gets this contact.
    private void OnTriggerEnter2D(Collider2D other)
    {
        _hit |= other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("Ally");
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        _hit |= collision.gameObject.CompareTag("Player") || collision.gameObject.CompareTag("Ally");
    }

    // 0 degrees is up, angles turn counter-clockwise (as a z rotation does).
    internal static Vector3 Direction(float angle)
    {
        float radians = angle * Mathf.Deg2Rad;
        return new Vector3(-Mathf.Sin(radians), Mathf.Cos(radians), 0f);
    }

    private static bool IsOffScreen(Vector3 position)
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            return false;
        }
        Vector3 min = camera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
        Vector3 max = camera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
        return position.x < min.x - ScreenMargin || position.x > max.x + ScreenMargin
            || position.y < min.y - ScreenMargin || position.y > max.y + ScreenMargin;
    }
}
