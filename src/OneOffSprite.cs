using System.Collections;
using UnityEngine;

/// <summary>
/// A sprite whose animation plays once; the object removes itself after lifetime seconds, the
/// length of that animation.
/// </summary>
public class OneOffSprite : MonoBehaviour
{
    public float lifetime = 0.5f;

    SpriteRenderer sr;

    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(lifetime);
        Destroy(gameObject);
    }

    public void SetColor(Color color)
    {
        if (sr)
        {
            sr.color = color;
        }
    }
}
