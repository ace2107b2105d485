/*
 * A one-shot vortex whose Start is a coroutine. It turns to face the Player and offsets its aim by
 * 32 degrees toward a side that depends on where the player is. After one second it starts its
 * bullet pattern and waits until the shot controller stops shooting. Then Die leaves a red
 * explosion, hides the sprite and destroys the object a frame later. A Player must exist in the
 * scene.
 */
using System.Collections;
using UnityEngine;

public class SwirlingVortex : MonoBehaviour {
    public GameObject redCoverExplosion;

    private SpriteRenderer _spriteRenderer;
    [SerializeField] UbhShotCtrl _ubhShotCtrl;

    IEnumerator Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer> ();
        Vector3 target = FindObjectOfType<Player>().gameObject.transform.position;
        
        float spikeAngle = -32;
        transform.LookAt2D (target);
        // A player on the left gives +32 degrees and one on the right gives -32, so the offset
        // mirrors by side.
        if (target.x < transform.position.x)
            spikeAngle = -spikeAngle;
        transform.rotation = Quaternion.Euler (0f, 0f, transform.eulerAngles.z + spikeAngle);
        
        yield return new WaitForSeconds(1f);
        _ubhShotCtrl.StartShotRoutine(0f);
        // Keeps the vortex alive until the full pattern has been fired.
        yield return new WaitUntil(() => !_ubhShotCtrl.shooting);
        StartCoroutine (Die ());
    }

    IEnumerator Die () {
        Instantiate(redCoverExplosion, transform.position, Quaternion.identity);
        _spriteRenderer.enabled = false;
        // The sprite is hidden first, and destruction follows one frame later.
        yield return null;
        Destroy (gameObject);
    }
}
