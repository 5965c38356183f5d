/*
 * Grows a node to twice its original scale while it is gazed at, and shrinks it back when another
 * object takes focus. Start records the original scale and subscribes to
 * HandleReportedGaze.FocusedObject. The handler picks the grow or shrink coroutine, stopping any
 * running one first, so scaling resumes from the current size.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Changes the scale of the node on focus or no focus.
/// </summary>
public class HandleNodeScale : MonoBehaviour
{
    private Vector3 _startScale;
    public AnimationCurve LocalScale = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float Duration = 1.0f;
    /// <summary>
    /// Set on focus and cleared when the shrink starts, so only the first event about another node
    /// after this one was focused triggers a shrink.
    /// </summary>
    private bool _hasBeenFocused;

    public IEnumerator HasGainedFocus()
    {
        var currentScale = transform.localScale;
        var elapsedTime = 0f;
        var done = false;

        while (!done)
        {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / Duration;
            var curveValue = LocalScale.Evaluate(progress);
            // The target is doubled from the recorded scale, not the current one, so repeated
            // focus never grows the node past twice its size: (1,1,1) goes to (2,2,2) however
            // often it is gazed at.
            transform.localScale = Vector3.Lerp(currentScale, _startScale * 2, curveValue);

            if (elapsedTime >= Duration)
            {
                done = true;
            }
            yield return null;
        }
    }

    public IEnumerator HasLostFocus()
    {
        var currentScale = transform.localScale;
        var elapsedTime = 0f;
        var done = false;

        while (!done)
        {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / Duration;
            var curveValue = LocalScale.Evaluate(progress);
            transform.localScale = Vector3.Lerp(currentScale, _startScale, curveValue);

            if (elapsedTime >= Duration)
            {
                done = true;
            }
            yield return null;
        }
    }

    private void Start()
    {
        HandleReportedGaze.FocusedObject += HandleReportedGazeOnFocusedObject;
        _startScale = transform.localScale;
    }

    private void OnDestroy()
    {
        HandleReportedGaze.FocusedObject -= HandleReportedGazeOnFocusedObject;
    }

    private void HandleReportedGazeOnFocusedObject(object sender, FocusableObjectEventArgs focusableObjectEventArgs)
    {
        var sameObject = focusableObjectEventArgs.Object.gameObject.Equals(gameObject);
        if (sameObject)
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
        StopAllCoroutines();
        StartCoroutine(HasGainedFocus());
    }

    private void HandleNotFocused()
    {
        if (!_hasBeenFocused)
        {
            return;
        }
        _hasBeenFocused = false;
        StopAllCoroutines();
        StartCoroutine(HasLostFocus());
    }
}
