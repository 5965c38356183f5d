/*
 * Slides the camera sideways in response to gaze focus events, using a two-state machine that
 * remembers whether the camera is at its start spot or has moved toward a node. Start records the
 * starting position and subscribes to HandleReportedGaze.FocusedObject, and OnDestroy
 * unsubscribes. Each change of state stops any running move before starting a new MoveCameraTo
 * coroutine, so moves never overlap.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Central class for handling the camera movement based on the current focused node and what the camera position state is.
/// </summary>
public class HandleMoveCamera : MonoBehaviour
{
    private enum CameraPositionState
    {
        Left,
        Right
    }

    /// <summary>
    /// Defaults to Left, the first enum value, so the camera begins in the start-position state.
    /// </summary>
    private CameraPositionState _currentCameraState;
    private Vector3 _startPosition;
    public AnimationCurve GlobalPosition = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float Duration = 1.0f;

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
        var name = focusableObjectEventArgs.Object.name;
        switch (_currentCameraState)
        {
            case CameraPositionState.Left:
                // Only Node6 sends the camera right; focusing Node7 or any other node while Left
                // does nothing.
                if (name == "Node6")
                {
                    _currentCameraState = CameraPositionState.Right;
                    StopAllCoroutines();
                    StartCoroutine(MoveCameraTo(focusableObjectEventArgs.Object.StartPosition));
                }
                break;
            case CameraPositionState.Right:
                // Node6 and Node7 keep the camera right; any other node sends it back to the
                // recorded start position.
                if (name != "Node6" && name != "Node7")
                {
                    _currentCameraState = CameraPositionState.Left;
                    StopAllCoroutines();
                    StartCoroutine(MoveCameraTo(_startPosition));
                }
                break;
        }
    }

    private IEnumerator MoveCameraTo(Vector3 position)
    {
        // Only x follows the target, while y and z keep the camera's current values: target
        // (4,9,9) from camera (0,1,-10) gives (4,1,-10).
        var newPosition = new Vector3(position.x, transform.position.y, transform.position.z);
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
