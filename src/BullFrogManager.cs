/*
 * Parent object for the boss phases. It spawns phase 1 at the world origin on Start, and phase 2
 * when SpawnNextPhase is called, parenting each so that a phase can find this manager with
 * GetComponentInParent.
 */
using UnityEngine;

public class BullFrogManager : MonoBehaviour
{
    public GameObject bullfrogPhase1;
	public GameObject bullfrogPhase2;

    void Start()
    {
        GameObject instance = Instantiate(bullfrogPhase1, new Vector3(0f, 0f, 0f), Quaternion.identity);

        instance.gameObject.transform.parent = gameObject.transform;
    }

    public void SpawnNextPhase()
    {
        // This check stops repeated calls from creating a second phase 2.
        if (FindObjectOfType<BullFrogPhase2>() == null)
        {
            GameObject instance = Instantiate(bullfrogPhase2, new Vector3(0f, 0f, 0f), Quaternion.identity);

            instance.gameObject.transform.parent = gameObject.transform;
        }
    }
}
