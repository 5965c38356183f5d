using UnityEngine;

/// <summary>
/// Added to a base node: reports the node to HandleReportedGaze once each time it gains gaze.
/// </summary>
[RequireComponent(typeof(GazeAwareComponent))]
public class ReportGazeOnBaseNode : MonoBehaviour
{
    public Vector3 StartPosition;
    private GazeAwareComponent _gazeAwareComponent;
    private bool _hadGaze;

    private void Start()
    {
        StartPosition = transform.position;
        _gazeAwareComponent = GetComponent<GazeAwareComponent>();
    }

    private void Update()
    {
        var hasGaze = _gazeAwareComponent.HasGaze;
        if (hasGaze && !_hadGaze)
        {
            HandleReportedGaze.ReportGaze(this);
        }
        _hadGaze = hasGaze;
    }
}
