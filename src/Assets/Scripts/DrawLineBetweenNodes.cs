using System.Collections;
using UnityEngine;


/// <summary>
/// Draws a line from the start node to the end node, meaning from Node1 and to Node2.
/// The line end points will be updated with the nodes x y z values.
/// If the script is set to check for gaze input on a node as raycast from the eye, 
/// then the line will be updated until duration is over.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class DrawLineBetweenNodes : MonoBehaviour
{
    /// <summary>
    /// Node1 supplies the line's start point and Node2 its end point; both must be assigned before
    /// Start runs.
    /// </summary>
    public GameObject Node1;
    public GameObject Node2;
    private LineRenderer _lineRenderer;
    public float Duration = 1f;
	
	private void Start ()
    {
        _lineRenderer = GetComponent<LineRenderer>();
        HandleReportedGaze.FocusedObject += HandleReportedGazeOnFocusedObject;
        // Places the line once at start so it is correct before any gaze event arrives.
        UpdateToNodePositions();
    }

    private void OnDestroy()
    {
        HandleReportedGaze.FocusedObject -= HandleReportedGazeOnFocusedObject;
    }

    /// <summary>
    /// Sets the linerenderer start and end points to the node1 and node2 coordinates.
    /// </summary>
    private void UpdateToNodePositions()
    {
        _lineRenderer.SetPosition(0, Node1.transform.position);
        _lineRenderer.SetPosition(1, Node2.transform.position);
    }

    private void HandleReportedGazeOnFocusedObject(object sender, FocusableObjectEventArgs e)
    {
        // Restarting drops the running loop, so each focus event gives a fresh full Duration of
        // updates instead of stacking loops.
        StopAllCoroutines();
        StartCoroutine(UpdateLinePositions());
    }

    private IEnumerator UpdateLinePositions()
    {
        var elapsedTime = 0f;
        // The nodes may be animating toward new positions, so the line follows them every frame
        // until Duration has passed.
        while (elapsedTime <= Duration)
        {
            elapsedTime += Time.deltaTime;
            UpdateToNodePositions();
            yield return null;
        }
    }
}
