using UnityEngine;

/// <summary>
/// Added to a child node: reports the node to HandleReportedGaze in each frame in which it has gaze.
/// </summary>
[RequireComponent(typeof(GazeAwareComponent))]
public class ReportGazeOnChildNode : MonoBehaviour
{
    private GazeAwareComponent _gazeAwareComponent;

    private void Start()
    {
        _gazeAwareComponent = GetComponent<GazeAwareComponent>();
    }

    private void Update()
    {
        if (_gazeAwareComponent.HasGaze)
        {
            HandleReportedGaze.ReportGazeOnChildNode(gameObject);
        }
    }
}
