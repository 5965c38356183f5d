/*
 * Grows this object to twice the scale captured in Start while the configured node controller has
 * gaze focus, and shrinks it back when another object takes focus. Each transition is a coroutine
 * that follows the LocalScale curve over Duration seconds, lerping from the scale held when it
 * starts. Focus changes stop the running coroutine first, so an interrupted transition carries on
 * from its current scale.
 */
using System.Collections;
using UnityEngine;

public class HandleNodeScaleBezier : MonoBehaviour
{
    [SerializeField]
    private GameObject _nodeController;

    public AnimationCurve LocalScale = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float Duration = 1;

    private Vector3 _startScale;
    private bool _hasBeenFocused;

    public IEnumerator HasGainedFocus()
    {
        Vector3 currentScale = transform.localScale;
        var elapsedTime = 0f;
        var done = false;
        while (!done)
        {
            // Update elapsed time and progress
            elapsedTime += Time.deltaTime;
            float progress = elapsedTime / Duration;

            // Get the bezier value
            float curveValue = LocalScale.Evaluate(progress);

            // Lerp between values using the bezier value
            transform.localScale = Vector3.Lerp(currentScale, _startScale * 2.0f, curveValue);

            // Quit the loop
            if (elapsedTime >= Duration) { done = true; }

            yield return null;
        }   
    }

    public IEnumerator HasLostFocus()
    {
        Vector3 currentScale = transform.localScale;
        var elapsedTime = 0f;
        var done = false;
        while (!done)
        {
            // Update elapsed time and progress
            elapsedTime += Time.deltaTime;
            float progress = elapsedTime / Duration;

            // Get the bezier value
            float curveValue = LocalScale.Evaluate(progress);

            // Lerp between values using the bezier value
            transform.localScale = Vector3.Lerp(currentScale, _startScale, curveValue);

            // Quit the loop
            if (elapsedTime >= Duration) { done = true; }

            yield return null;
        }
    }

    void Start()
    {
        HandleReportedGaze.FocusedObject += HandleReportedGazeOnFocusedObject;
        // Base scale for both targets; it is captured once, so scale changes made elsewhere later
        // are not picked up.
        _startScale = transform.localScale;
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

        StopAllCoroutines();
        StartCoroutine(HasGainedFocus());
    }

    private void HandleNotFocused()
    {
        // Focus on any other object also reaches this method; the flag keeps an unfocused node
        // from restarting its shrink.
        if (!_hasBeenFocused) { return; }

        _hasBeenFocused = false;

        StopAllCoroutines();
        StartCoroutine(HasLostFocus());
    }
}
