/*
 * Sends a Damage message to any Player- or Ally-tagged object that enters this trigger.
 */
using UnityEngine;

public class DamageArea : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
    }
}
