// Stand-in for the Tobii EyeX SDK's gaze-aware component (not the SDK): the host sets HasGaze as the
// eye tracker would when the user looks at the object.
using UnityEngine;

public class GazeAwareComponent : MonoBehaviour
{
    public bool HasGaze { get; set; }
}
