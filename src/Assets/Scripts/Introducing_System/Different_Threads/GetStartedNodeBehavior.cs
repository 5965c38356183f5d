/*
 * Fades a CanvasGroup in and runs a list of runnables while this object holds gaze focus, and
 * fades it out and stops them when focus moves elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetStartedNodeBehavior: MonoBehaviour
{
    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField] private List<RunnableBase> _runnableNodeItems = new List<RunnableBase>();

    /// <summary>
    /// Set on gaining focus, so the not-focused path acts only once per loss; focus changes between
    /// other objects then cause no repeated fade-outs.
    /// </summary>
    private bool _hasBeenFocused;
    void Start()
    {
        HandleReportedGaze.FocusedObject += HandleReportedGazeOnFocusedObject;
    }

    void OnDestroy()
    {
        HandleReportedGaze.FocusedObject -= HandleReportedGazeOnFocusedObject;
    }

    private void HandleReportedGazeOnFocusedObject(object sender, FocusableObjectEventArgs focusableObjectEventArgs)
    {
        bool hasGainedGaze = focusableObjectEventArgs.Object.gameObject.Equals(gameObject);
        if (hasGainedGaze)
        {
            // Repeated focus events for this object start a new fade and call Run again on every
            // item.
            HandleFocused();
            return;
        }
        HandleNotFocused();
    }

    private void HandleFocused()
    {
        _hasBeenFocused = true;
        // Stopping all coroutines cancels a fade still in progress, so the new fade does not
        // compete with it.
        StopAllCoroutines();
        ActivateContent();
    }

    private void HandleNotFocused()
    {
        if (!_hasBeenFocused)
        {
            return;
        }
        _hasBeenFocused = false;
        StopAllCoroutines();
        DeactivateContent();
    }

    private void DeactivateContent()
    {
        StartCoroutine(UtilityEnumerator.FadeTo(0, _canvasGroup, 1, AnimationCurve.EaseInOut(0, 0, 1, 1)));
        for (int i = 0; i < _runnableNodeItems.Count; i++)
        {
            _runnableNodeItems[i].Stop();
        }
    }

    private void ActivateContent()
    {
        StartCoroutine(UtilityEnumerator.FadeTo(1, _canvasGroup, 1, AnimationCurve.EaseInOut(0, 0, 1, 1)));
        for (int i = 0; i < _runnableNodeItems.Count; i++)
        {
            _runnableNodeItems[i].Run();
        }
    }
}
