/*
 * Moves a node on each gaze focus event: the focused node slides to its start position with z
 * replaced by Z, and every other node is pushed away from the focused one. Offsets are applied to
 * the position recorded in Start, not stacked on earlier moves. Each event stops the running move
 * and starts a new one from the current position, so a move can be redirected mid-way.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Added to the node to make the node move on focus or no focus.
/// </summary>
public class HandleNodePosition : MonoBehaviour
{
    public float Z;
    private Vector3 _startPosition;
    public AnimationCurve GlobalPosition = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float Duration = 1.0f;
    public float DistanceMultiplier = 1.0f;

    private void Start()
    {
        _startPosition = transform.position;
        HandleReportedGaze.FocusedObject += HandleReportedGazeOnFocusedObject;
    }

    private void OnDestroy()
    {
        HandleReportedGaze.FocusedObject -= HandleReportedGazeOnFocusedObject;
    }

    private void HandleReportedGazeOnFocusedObject(object sender, FocusableObjectEventArgs focusableObjectEventArgs)
    {
        StopAllCoroutines();
        var isThisTheGazedObject = ReferenceEquals(gameObject, focusableObjectEventArgs.Object.gameObject);
        if (isThisTheGazedObject)
        {
            StartCoroutine(UpdatePositionIfFocused());
        }
        else
        {
            StartCoroutine(UpdatePositionIfNotFocused(focusableObjectEventArgs.Object.transform.position));
        }
    }

    private IEnumerator UpdatePositionIfNotFocused(Vector3 focusedObjectPosition)
    {

        // The direction points from the focused node to this one, so the offset moves this node
        // away from it.
        Vector3 direction = transform.position - focusedObjectPosition;
        direction.Normalize();

        var distance = Vector3.Distance(transform.position, focusedObjectPosition);
        var logValue = (float)System.Math.Log10(distance);
        // The offset shrinks with distance by decade. A distance of 250 gives log10 ≈ 2.4,
        // truncated to 2, so the factor is 1/2. Any distance under 100 truncates to 1 or less, and
        // Max lifts that to 1, giving a factor of 1.
        var truncatedValue = (float)System.Math.Max(1, System.Math.Truncate(logValue));
        var finalValue = 1 / truncatedValue;

        var directionMultiplier = direction * finalValue * DistanceMultiplier;

        var newPosition = _startPosition + directionMultiplier;

        var currentPosition = transform.position;
        var elapsedTime = 0f;

        while (elapsedTime <= Duration)
        {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / Duration;
            var curveValue = GlobalPosition.Evaluate(progress);
            transform.position = Vector3.Lerp(currentPosition, newPosition, curveValue);
            yield return null;
        }
    }

    private IEnumerator UpdatePositionIfFocused()
    {
        var newPosition = _startPosition;

        // Only z is replaced, so x and y return to their start values.
        newPosition.z = Z;

        var currentPosition = transform.position;
        var elapsedTime = 0f;

        while (elapsedTime <= Duration)
        {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / Duration;
            var curveValue = GlobalPosition.Evaluate(progress);
            transform.position = Vector3.Lerp(currentPosition, newPosition, curveValue);
            yield return null;
        }
    }
}
