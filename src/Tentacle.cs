/*
 * Draws a trailing chain of points on a line renderer. Point 0 is pinned to targetDir, and each
 * later point is pulled smoothly toward the previous one plus targetDist along targetDir's right,
 * with a smoothing time that grows with its index.
 */
using UnityEngine;

public class Tentacle : MonoBehaviour
{
    
    public int length;
    public LineRenderer LineRenderer;

    public Vector3[] segmentPoses;
    public Vector3[] segmentV;

    public Transform targetDir;
    public float targetDist;
    public float smoothSpeed;
    public float trailSpeed;

    public float wiggleSpeed;
    public float wiggleMagnitude;
    public Transform wiggleDir;

    // Start is called before the first frame update
    void Start()
    {
        
        // Arrays and position count are sized from length here, and Update relies on them
        // matching.
        LineRenderer.positionCount = length;
        segmentPoses = new Vector3[length];
        segmentV = new Vector3[length];
        

        
    }

    // Update is called once per frame
    void Update()
    {
        
        segmentPoses[0] = targetDir.position;

        for (int i = 1; i < segmentPoses.Length; i++) {
            segmentPoses[i] = Vector3.SmoothDamp(segmentPoses[i], segmentPoses[i - 1] + targetDir.right * targetDist, ref segmentV[i], smoothSpeed + i / trailSpeed);
        }

        LineRenderer.SetPositions(segmentPoses);

    }
}
