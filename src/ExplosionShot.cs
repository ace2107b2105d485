/*
 * A growing and shrinking burst that fires a bullet pattern at full size. Start copies centerAngle
 * into the referenced sine-wave n-way shot and starts Grow. Grow scales up from zero, starts the
 * shot routine, then scales back down. The object is removed only when DestroyExplosionShot is
 * called, one second later.
 */
using System.Collections;
using UnityEngine;

public class ExplosionShot : MonoBehaviour {

    private UbhShotCtrl ubhShotCtrl;
    public float centerAngle;
    public UbhSinWaveBulletNwayShot UbhSinWaveBulletNwayShot;
    // Start is called before the first frame update
    void Start()
    {
        ubhShotCtrl = GetComponent<UbhShotCtrl>();
        UbhSinWaveBulletNwayShot.m_centerAngle = centerAngle;
        StartCoroutine(Grow());
    }

    private IEnumerator Grow()
    {
        transform.localScale = Vector3.zero;
        // Steps of 0.05 every 0.1 s take about two seconds. The 1.05 bound lets the float sum
        // still reach about 1 despite rounding.
        for (var i = 0f; i <= 1.05f; i += 0.05f)
        {
            transform.localScale = new Vector3((1f*i), (1f*i), (1f*i));
            yield return new WaitForSeconds(0.1f);
        }
        // The shot starts only once the object is at full size.
        ubhShotCtrl.StartShotRoutine(0.0f);
        // Shrinking back to about zero does not destroy the object.
        for (var i = 1f; i >= 0f; i -= 0.05f)
        {
            transform.localScale = new Vector3((1f*i), (1f*i), (1f*i));
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void DestroyExplosionShot()
    {
        StartCoroutine(DestroyRoutine());
    }

    private IEnumerator DestroyRoutine()
    {
        yield return new WaitForSeconds(1f);
        GameObject.Destroy(gameObject);
    }
}
