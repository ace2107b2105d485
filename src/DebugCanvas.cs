/*
 * Holds references to two debug text fields; Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugCanvas : MonoBehaviour
{
    public Text debugCurrentEnemyGroups;
    public Text debugCurrentResolution;

    void Update()
    {
    }
}
