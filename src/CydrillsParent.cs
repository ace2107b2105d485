using UnityEngine;

/// <summary>
/// Destroys itself once every child transform found at Start is gone.
/// </summary>
public class CydrillsParent : MonoBehaviour
{
    private Transform[] children;

    // Start is called before the first frame update
    void Start()
    {
        children = this.GetComponentsInChildren<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!StayAlive(children)) {
            Destroy(gameObject);
        }
    }

    bool StayAlive(Transform[] args) {
        // Starts at 1 because index 0 is this object's own transform.
        for (var i = 1; i < args.Length; i++) {
            if (args[i]) {
                return true;
            }
        }
        return false;
    }
}
