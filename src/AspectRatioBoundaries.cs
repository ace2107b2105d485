using UnityEngine;

/// <summary>
/// Pulls the top and bottom boundaries in to ±1.755 on screens no wider than 16:10.
/// </summary>
public class AspectRatioBoundaries : MonoBehaviour
{
    public GameObject topBoundary;
    public GameObject bottomBoundary;

    // Start is called before the first frame update
    void Start()
    {
        float width = Screen.width;
        float height = Screen.height;
        float ratio = width / height;
        // 16:10 is 1.6 and 16:9 is about 1.78, so only 16:9 and wider screens keep the boundaries
        // set in the scene.
        if (ratio <= 1.6f) // 1.6f for 16:10...
        {
            topBoundary.transform.position = new Vector3(topBoundary.transform.position.x, 1.755f, 0f);
            bottomBoundary.transform.position = new Vector3(bottomBoundary.transform.position.x, -1.755f, 0f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
