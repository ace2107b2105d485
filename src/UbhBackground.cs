/*
 * Scrolls the material's main texture vertically without end and, when the game manager has
 * scale-to-fit on, sizes the object to cover the main camera's view.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class UbhBackground : UbhMonoBehaviour
{
    [SerializeField]
    [FormerlySerializedAs("_Speed")]
    private float m_speed = 0.1f;
    private Vector2 m_offset = UbhUtil.VECTOR2_ZERO;
    private const string TEX_OFFSET_PROPERTY = "_MainTex";

    private void Start() {
        UbhGameManager gameManager = FindObjectOfType<UbhGameManager>();

        if (gameManager != null && gameManager.m_scaleToFit)
        {

            // set scale
            Vector2 scale = (Vector2)Camera.main.ViewportToWorldPoint(UbhUtil.VECTOR2_ONE) * 2;
            this.transform.localScale = scale;
        }
    }

    // Update is called once per frame
    private void Update() {
        // Repeat keeps the offset within 0..1; at speed 0.1 the texture scrolls once every 10
        // seconds.
        float offset = Mathf.Repeat(Time.time * m_speed, 1);

        m_offset.x = 0;
        m_offset.y = offset;

        this.renderer.sharedMaterial.SetTextureOffset(TEX_OFFSET_PROPERTY, m_offset);
    }
}
