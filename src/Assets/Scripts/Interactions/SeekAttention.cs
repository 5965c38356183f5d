/*
 * Counts down while the object goes unlooked-at and, once _attentionSpanTimer drops below zero,
 * sets DoFlash on the bezier script. The first frame with gaze clears DoFlash, disables this
 * component and enables _nextAttentionSeeker, passing the countdown along a chain.
 */
using UnityEngine;

[RequireComponent(typeof(GazeAwareComponent))]
public class SeekAttention : MonoBehaviour
{
    [SerializeField]
    private float _attentionSpanTimer = 60;

    [SerializeField]
    private DrawGameObjectsWithBezier _bezierScript;
    [SerializeField]
    private SeekAttention _nextAttentionSeeker;

    private GazeAwareComponent _gazeComponent;

    // Use this for initialization
    private void Start ()
	{
	    _gazeComponent = this.GetComponent<GazeAwareComponent>();
	}
	
	// Update is called once per frame
	private void Update ()
    {
        if (_gazeComponent.HasGaze)
        {
            if (_bezierScript != null)
            {
                _bezierScript.DoFlash = false;
            }
            this.enabled = false;
            if (_nextAttentionSeeker != null)
            {
                _nextAttentionSeeker.enabled = true;
            }
            return;
        }

        // The timer is never reset, so once it is below zero DoFlash is set again each frame until
        // gaze arrives.
        _attentionSpanTimer -= Time.deltaTime;

	    if (_attentionSpanTimer < 0 && _bezierScript != null)
	    {
	        _bezierScript.DoFlash = true;
	    }
	}
}
