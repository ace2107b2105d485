/*
 * Sets the hitbox sprite from a saved PlayerPrefs choice: 0 full, 1 outline, 2 hidden.
 */
using UnityEngine;

public class PlayerHitbox : MonoBehaviour {
    public string playerPrefsName;
    public Sprite full, outline;

    SpriteRenderer sr;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        // A missing key reads as 0, so the full sprite is the default; unknown values keep the
        // sprite already set.
        switch(PlayerPrefs.GetInt(playerPrefsName)) {
            case 0:
                sr.sprite = full;
                break;
            case 1:
                sr.sprite = outline;
                break;
            case 2:
                sr.sprite = null;
                break;
            default:
                break;
        }
    }
}
