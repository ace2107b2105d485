using UnityEngine;

/// <summary>
/// Start and Update are empty, yet Unity still calls Update every frame.
/// </summary>
public class TrailerPurgatoryBase : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
