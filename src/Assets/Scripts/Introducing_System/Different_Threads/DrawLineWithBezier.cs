/*
 * Redraws a LineRenderer along the BezierCurve on the same object every frame, so the line follows
 * the curve as its points move.
 */
using System.Collections;
using UnityEngine;

public class DrawLineWithBezier : MonoBehaviour
{
    [SerializeField] private int _numberOfSegments;
    private LineRenderer _lineRenderer;
    private BezierCurve _bezierCurve;

    // Use this for initialization
    private void Start()
    {
        _lineRenderer = GetComponent<LineRenderer>();
        _bezierCurve = GetComponent<BezierCurve>();
        StartCoroutine(MainLoop());
    }

    private IEnumerator MainLoop()
    {
        while (true)
        {
            HandleCreatingPoints();
            yield return null;
        }
    }

    private void HandleCreatingPoints()
    {
        _lineRenderer.SetVertexCount(_numberOfSegments + 1);
        for (int i = 0; i <= _numberOfSegments; i++)
        {
            // The float cast avoids integer division. With 4 segments, the fractions are 0, 0.25,
            // 0.5, 0.75 and 1, covering the whole curve.
            Vector3 lineSegment = _bezierCurve.GetPointAt((float)i / _numberOfSegments);
            _lineRenderer.SetPosition(i, lineSegment);
        }
    }
}
