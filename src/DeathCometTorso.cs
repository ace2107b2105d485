/*
 * Bobs the torso up and down by a sine offset each frame once it is disconnected and not dead.
 */
using UnityEngine;

public class DeathCometTorso : MonoBehaviour
{
    public bool isDead = false;
    public bool isDisconnected = false;

    // Update is called once per frame
    void Update()
    {
        if (!isDead && isDisconnected)
            SineMovement();
    }

    void SineMovement()
    {
        transform.Translate(new Vector3(0, 0.0025f * Mathf.Sin(2 * Time.time), 0));
    }
}
