/*
 * Slides this object along x toward the start node on load, and then toward each newly focused
 * object, keeping its own y and z. Every focus event cancels the running move and starts a new one
 * from wherever the object currently is.
 */
using System.Collections;
using UnityEngine;

public class HandleMoveCameraBezier : MonoBehaviour
{
    [SerializeField] private Transform _startNodeTransform;
    [SerializeField] private AnimationCurve _globalPosition = AnimationCurve.EaseInOut(0, 0, 1, 1);
    [SerializeField] private float _duration = 1f;

    // Use this for initialization
    private void Start () {
        StartCoroutine(MoveCameraTo(_startNodeTransform.position));
        HandleReportedGaze.FocusedObject += HandleReportedGazeOnFocusedObject;
    }

    private void OnDestroy()
    {
        HandleReportedGaze.FocusedObject -= HandleReportedGazeOnFocusedObject;
    }

    private void HandleReportedGazeOnFocusedObject(object sender, FocusableObjectEventArgs focusableObjectEventArgs)
    {
        StopAllCoroutines();
        StartCoroutine(MoveCameraTo(focusableObjectEventArgs.Object.transform.position));

    }

    private IEnumerator MoveCameraTo(Vector3 position)
    {
        // Only x is taken from the target.
        var newPosition = new Vector3(position.x, transform.position.y, transform.position.z);
        // The lerp starts from the position at the start of this move, not the live position, so
        // the curve spans the whole duration. An interrupted move restarts from the current spot.
        Vector3 currentPosition = transform.position;
        float elapsedTime = 0;

        // The <= test lets the last frame push progress slightly past 1.
        while (elapsedTime <= _duration)
        {
            elapsedTime += Time.deltaTime;
            float progress = elapsedTime / _duration;
            float curveValue = _globalPosition.Evaluate(progress);
            transform.position = Vector3.Lerp(currentPosition, newPosition, curveValue);
            yield return null;
        }
    }
}
