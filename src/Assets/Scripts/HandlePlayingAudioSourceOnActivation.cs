/*
 * Plays this object's AudioSource whenever the configured node controller receives gaze focus;
 * losing focus only clears the focused flag and leaves playback alone.
 */
using UnityEngine;

public class HandlePlayingAudioSourceOnActivation : MonoBehaviour
{
    [SerializeField]
    private GameObject _nodeController;

    private bool _hasBeenFocused;

    private AudioSource _audioSource;

    void Start()
    {
        _audioSource = GetComponent<AudioSource>();

        HandleReportedGaze.FocusedObject += HandleReportedGazeOnFocusedObject;
    }

    void OnDestroy()
    {
        HandleReportedGaze.FocusedObject -= HandleReportedGazeOnFocusedObject;
    }

    private void HandleReportedGazeOnFocusedObject(object sender, FocusableObjectEventArgs focusableObjectEventArgs)
    {
        bool isGazedObject = focusableObjectEventArgs.Object.gameObject.Equals(_nodeController);
        if (isGazedObject)
        {
            HandleFocused();
        }
        else
        {
            HandleNotFocused();
        }
    }

    private void HandleFocused()
    {
        _hasBeenFocused = true;

        // Runs for every focus event that names the node, so each such event calls Play again.
        _audioSource.Play();
    }

    private void HandleNotFocused()
    {
        if (!_hasBeenFocused) { return; }

        _hasBeenFocused = false;
    }
}
