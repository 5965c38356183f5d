// Small working replacement of the Bezier curve asset (not the asset): the curve's control points are its
// BezierPoint children in order, and GetPointAt computes the point of that Bezier curve by de Casteljau.
using System.Linq;
using UnityEngine;

public class BezierCurve : MonoBehaviour
{
    public BezierPoint[] GetAnchorPoints()
    {
        return GetComponentsInChildren<BezierPoint>();
    }

    /// <summary>The point at t in [0, 1]; Vector3.zero when the curve has no points.</summary>
    public Vector3 GetPointAt(float t)
    {
        var points = GetAnchorPoints().Select(p => p.transform.position).ToArray();
        if (points.Length == 0)
        {
            return Vector3.zero;
        }
        for (var count = points.Length - 1; count > 0; count--)
        {
            for (var i = 0; i < count; i++)
            {
                points[i] = Vector3.Lerp(points[i], points[i + 1], t);
            }
        }
        return points[0];
    }
}

public class BezierPoint : MonoBehaviour
{
}
