/*
 * Places copies of a prefab along a BezierCurve on the same object and keeps them on it every
 * frame, optionally running a travelling brightness pulse across them. Start spawns the copies
 * once at evenly spaced curve fractions. MainLoop then repositions them each frame and, while
 * DoFlash is true, recolours their SpriteRenderers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrawGameObjectsWithBezier : MonoBehaviour
{
    [SerializeField] private int _numberOfSegments;
    [SerializeField] private GameObject _objectSegment;
    [SerializeField] private float _startPercent, _endPercent;
    [SerializeField] private AnimationCurve _animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    private BezierCurve _bezierCurve;
    private List<CurveSegment> _segments = new List<CurveSegment>();
    private float _flashTimer;
    private bool _doFlash;

    public bool DoFlash
    {
        get { return _doFlash; }
        // Turning flashing off restores every segment to white at once, instead of leaving the
        // last pulse colour.
        set
        {
            _doFlash = value;
            if (!value)
            {
                ResetPointsColor();
            }
        }
    }

    private struct CurveSegment
    {
        public GameObject Segment;
        public float Percent;

        public CurveSegment(GameObject segment, float percent)
        {
            Segment = segment;
            Percent = percent;
        }
    }

    // Use this for initialization
    private void Start()
    {
        _bezierCurve = GetComponent<BezierCurve>();
        _segments = InstantiateCurveSegments();
        StartCoroutine(MainLoop());
    }

    private List<CurveSegment> InstantiateCurveSegments()
    {
        List<CurveSegment> segments = new List<CurveSegment>();
        // Produces _numberOfSegments + 1 points with both ends included. Example: 0.2 to 0.8 with
        // 3 segments gives 0.2, 0.4, 0.6 and 0.8.
        float totalSpan = _endPercent - _startPercent;
        // Copies are parented under one child object named Segments, so they move with this
        // transform.
        GameObject holder = new GameObject("Segments");
        holder.transform.parent = transform;
        for (int i = 0; i <= _numberOfSegments; i++)
        {
            float stepSpan = totalSpan / _numberOfSegments;
            float step = (i * stepSpan) + _startPercent;
            Vector3 bezierPoint = _bezierCurve.GetPointAt(step);
            GameObject go = Instantiate(_objectSegment, bezierPoint, Quaternion.identity);
            go.transform.parent = holder.transform;
            segments.Add(new CurveSegment(go, step));
        }
        return segments;
    }

    private IEnumerator MainLoop()
    {
        while (true)
        {
            RepositionAfterBezierCurve();
            if (DoFlash)
            {
                HighlightPoints();
            }
            yield return null;
        }
    }

    private void ResetPointsColor()
    {
        foreach (var segment in _segments)
        {
            // Each prefab copy needs a SpriteRenderer, which is looked up again on every call.
            SpriteRenderer sign = segment.Segment.GetComponent<SpriteRenderer>();
            sign.color = Color.white;
        }
    }

    private void HighlightPoints()
    {
        _flashTimer += Time.deltaTime;
        foreach (var segment in _segments)
        {
            SpriteRenderer sign = segment.Segment.GetComponent<SpriteRenderer>();
            // The phase depends on the timer and the segment's fraction and wraps every 3 seconds.
            // A smaller fraction is further along the cycle, so the pulse moves across the row.
            // Example: fraction 0.5 at timer 1 evaluates the curve at 1.5.
            float lerp = _animationCurve.Evaluate((1 - segment.Percent + _flashTimer) % 3);
            sign.color = Color.Lerp(new Color(0.1f, 0.1f, 0.1f, 0), Color.white, lerp);
        }
    }

    private void RepositionAfterBezierCurve()
    {
        foreach (var segment in _segments)
        {
            Vector3 newPosition = _bezierCurve.GetPointAt(segment.Percent);
            // A zero point from the curve puts the segment at this object's position instead of
            // the world origin.
            if (newPosition == Vector3.zero)
            {
                segment.Segment.transform.position = gameObject.transform.position;
            }
            else
            {
                segment.Segment.transform.position = newPosition;
            }
        }
    }
}
