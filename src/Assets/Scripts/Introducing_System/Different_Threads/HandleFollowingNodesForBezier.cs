/*
 * Pins the first and last anchor points of the BezierCurve on this object to two node objects and
 * updates them at a fixed rate. A curve with fewer than two anchors only logs and stops.
 */
using System.Collections;
using UnityEngine;

public class HandleFollowingNodesForBezier : MonoBehaviour
{
    [SerializeField] private GameObject _node1;
    [SerializeField] private GameObject _node2;
    [SerializeField] private int _updatesPerSecond;

    private void Start()
    {
        StartCoroutine(UpdateBezierNodePosition());
    }

    private IEnumerator UpdateBezierNodePosition()
    {
        var bezierCurve = GetComponent<BezierCurve>();
        var points = bezierCurve.GetAnchorPoints();
        if (points.Length < 2)
        {
            Debug.Log("There are too few points in the curve, aborting coroutine!");
            yield break;
        }
        // Only the end anchors are moved; any anchors between them stay where they are.
        points = new [] { points[0], points[points.Length-1] };
        while (true)
        {
            UpdatePositions(points);
            // Example: 10 updates per second waits 0.1 s between updates.
            yield return new WaitForSeconds(1f / _updatesPerSecond);
        }
    }

    private void UpdatePositions(BezierPoint[] points)
    {
        // Each anchor is set 0.1 units further along z than its node.
        points[0].transform.position = _node1.transform.position + new Vector3(0, 0, 0.1f);
        points[1].transform.position = _node2.transform.position + new Vector3(0, 0, 0.1f);
    }
}
