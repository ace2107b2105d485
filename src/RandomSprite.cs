/*
 * Gives an object a random look at start. It either offsets planetTexture to a random local
 * position within ±randomTextureX and ±randomTextureY, or picks a random sprite. It can also move
 * the object to a random x. Init writes a reference value into the _ReferenceValue property of
 * both materials.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour
{
    public float randomXMin = -1.8f;
    public float randomXMax = 1.8f;

    public float randomYMin = 2;
    public float randomYMax = 6;

    SpriteRenderer sr;

    public Sprite[] sprites;

    public GameObject planetTexture;

    float x;
    float y;

    public bool randomSpawn = false;
    public bool useTexture = false;

    public float randomTextureX;
    public float randomTextureY;

    // Start is called before the first frame update
    void Start()
    {
        if(useTexture)
        {
            SetUpRandomTexture();
        }
        else
        {
            // Init also fills sr, so this lookup only runs when Init was not called first.
            if(sr == null)
            {
                sr = GetComponent<SpriteRenderer>();
            }
            sr.sprite = sprites[Random.Range(0, sprites.Length)];
        }
        if(randomSpawn)
        {
            transform.position = new Vector3(Random.Range(randomXMin, randomXMax), transform.position.y, 0);
        }
    }

    public void Init(int referenceValue)
    {
        sr = GetComponent<SpriteRenderer>();
        // Reading .material gives the renderer its own material instance, so the value changes
        // this object only.
        sr.material.SetInt("_ReferenceValue", referenceValue);
        planetTexture.transform.GetComponent<SpriteRenderer>().material.SetInt("_ReferenceValue", referenceValue);

    }

    private void SetUpRandomTexture()
    {
        x = Random.Range(-randomTextureX, randomTextureX);
        y = Random.Range(-randomTextureY, randomTextureY);
        planetTexture.transform.localPosition = new Vector2(x,y);
    }

}
