using UnityEngine;

public class CydrillChild : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Snaps to the parent each frame, so it stays in place if its own transform gets nudged.
        transform.position = gameObject.transform.parent.position;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // When two Cydrills touch, each takes 10 damage, which is enough to kill one at default
        // health.
        if (null != collision.gameObject.transform.parent && collision.gameObject.transform.parent.name.Contains("Cydrill")) {
            collision.gameObject.transform.parent.SendMessage("Damage", 10f);
            gameObject.transform.parent.SendMessage("Damage", 10f);
        }
    }
}
