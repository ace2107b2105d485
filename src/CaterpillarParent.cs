/*
 * Destroys the group object once every Caterpillar found under it at Start has been destroyed, and
 * can report how many remain.
 */
using UnityEngine;

public class CaterpillarParent : MonoBehaviour
{
    private Caterpillar[] children;

    // Start is called before the first frame update
    void Start()
    {
        children = this.GetComponentsInChildren<Caterpillar>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!StayAlive(children)) {
            Destroy(this.gameObject);
        }
    }

    bool StayAlive(Caterpillar[] args) {
        for(var i = 0; i < args.Length; i++) {
            // Unity's bool conversion of a destroyed object is false, so destroyed segments count
            // as gone.
            if(args[i]) {
                return true;
            }
        }
        return false;
    }

    public int GetChildrenNumber() {
        int aliveCount = 0;
        for(var i = 0; i < children.Length; i++) {
            if(children[i]) {
                aliveCount += 1;
            }
        }
        return aliveCount;
    }
}
