/*
 * Keeps the eye turned toward the player within a box around its parent. Each frame it takes the
 * player's offset from the parent, clamps x and y to plus or minus _movementThreshold, and places
 * the eye there at the parent's z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuddyEye : MonoBehaviour
{

    private Player _player;
    [SerializeField] private Vector2 _movementThreshold;

    void Start()
    {
        
        _player = FindObjectOfType<Player>();
        
    }

    void Update()
    {

        var playerOffset = _player.transform.position - transform.parent.position;
        // Example: a threshold of (0.5, 0.3) and an offset of (2, -0.1) clamp to (0.5, -0.1).
        playerOffset.x = Mathf.Clamp(playerOffset.x, -_movementThreshold.x, _movementThreshold.x);
        playerOffset.y = Mathf.Clamp(playerOffset.y, -_movementThreshold.y, _movementThreshold.y);
        transform.position = transform.parent.position + new Vector3(playerOffset.x, playerOffset.y, 0);

    }

    private IEnumerator TrackPlayer() {
            
        if (_player) {
            var playerOffset = _player.transform.position - transform.parent.position;
            playerOffset.x = Mathf.Clamp(playerOffset.x, -_movementThreshold.x, _movementThreshold.x);
            playerOffset.y = Mathf.Clamp(playerOffset.y, -_movementThreshold.y, _movementThreshold.y);
            transform.position = transform.parent.position + new Vector3(playerOffset.x, playerOffset.y, 0);
        }
        yield return null;
        StartCoroutine(TrackPlayer());
    }
}
