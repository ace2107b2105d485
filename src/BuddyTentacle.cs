/*
 * Animates a tentacle as a chain of points. The first point sits on targetDir, and each later
 * point is pulled smoothly toward the previous one plus targetDist along targetDir's right,
 * lagging more the further along it is. Both line renderers draw the chain, and _endPointTransform
 * follows its tip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuddyTentacle : MonoBehaviour
{
    
    public int length;
    public LineRenderer LineRenderer;
    public LineRenderer FillLineRenderer;

    public Vector3[] segmentPoses;
    public Vector3[] segmentV;

    public Transform targetDir;
    public float targetDist;
    public float smoothSpeed;
    public float trailSpeed;

    public float wiggleSpeed;
    public float wiggleMagnitude;
    public Transform wiggleDir;

    [SerializeField] private Transform _endPointTransform;

    private void Awake() {
        // The renderers stay hidden for one second with every point collapsed onto the local
        // position, so the chain isn't drawn before Update spreads it out.
        StartCoroutine(SetUpLineRenderers());
    }

    // Start is called before the first frame update
    void Start() {
        segmentPoses = new Vector3[length];
        segmentV = new Vector3[length];
    }

    private IEnumerator SetUpLineRenderers() {
        LineRenderer.enabled = false;
        FillLineRenderer.enabled = false;
        var positions = new Vector3[length];
        for (int i = 0; i < positions.Length; i++) {
            positions[i] = transform.localPosition;
        }
        LineRenderer.positionCount = length;
        FillLineRenderer.positionCount = length;
        LineRenderer.SetPositions(positions);
        FillLineRenderer.SetPositions(positions);
        yield return new WaitForSeconds(1);
        LineRenderer.enabled = true;
        FillLineRenderer.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        
        // wiggleDir swings between plus and minus wiggleMagnitude degrees around z, at a rate set
        // by wiggleSpeed.
        wiggleDir.localRotation = Quaternion.Euler(0, 0, Mathf.Sin(Time.time * wiggleSpeed ) * wiggleMagnitude);
        
        segmentPoses[0] = targetDir.position;

        for (int i = 1; i < segmentPoses.Length; i++) {
            // Smoothing time grows with the index; e.g. smoothSpeed 0.05 and trailSpeed 20 give
            // 0.1 s at i = 1 and 0.3 s at i = 5.
            segmentPoses[i] = Vector3.SmoothDamp(segmentPoses[i], segmentPoses[i - 1] + targetDir.right * targetDist, ref segmentV[i], smoothSpeed + i / trailSpeed);
        }

        LineRenderer.SetPositions(segmentPoses);
        FillLineRenderer.SetPositions(segmentPoses);
        _endPointTransform.position = segmentPoses[segmentPoses.Length - 1];

    }
}
