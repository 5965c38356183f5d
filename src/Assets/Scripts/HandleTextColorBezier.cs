/*
 * Fades this object's TextMesh color to FocusedColor while the configured node controller has gaze
 * focus, and back to the color captured in Start when another object takes focus. Transitions are
 * coroutines that follow ColorCurve over Duration seconds, starting from the color held when they
 * begin. Each focus change stops the running coroutine first, so the fade continues from the
 * current color.
 */
using System.Collections;
using UnityEngine;

public class HandleTextColorBezier : MonoBehaviour
{
    public Color FocusedColor = Color.cyan;
    private Color _startColor;

    public AnimationCurve ColorCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float Duration = 1;

    [SerializeField]
    private GameObject _nodeController;

    private bool _hasBeenFocused;

    public IEnumerator HasGainedFocus()
    {
        // Looked up each time the coroutine starts, so this component relies on a TextMesh on the
        // same GameObject.
        var textMesh = gameObject.GetComponent<TextMesh>();
        Color currentColor = textMesh.color;
        var elapsedTime = 0f;
        var done = false;
        while (!done)
        {
            // Update elapsed time and progress
            elapsedTime += Time.deltaTime;
            float progress = elapsedTime / Duration;

            // Get the bezier value
            float curveValue = ColorCurve.Evaluate(progress);

            // Lerp between values using the bezier value
            textMesh.color = Color.Lerp(currentColor, FocusedColor, curveValue);

            // Quit the loop
            if (elapsedTime >= Duration) { done = true; }

            yield return null;
        }
    }

    public IEnumerator HasLostFocus()
    {
        var textMesh = gameObject.GetComponent<TextMesh>();
        Color currentColor = textMesh.color;
        var elapsedTime = 0f;
        var done = false;
        while (!done)
        {
            // Update elapsed time and progress
            elapsedTime += Time.deltaTime;
            // E.g. Duration 2 with 0.5 s elapsed gives progress 0.25; the loop ends on the first
            // frame where elapsed time reaches Duration, after setting that frame's color.
            float progress = elapsedTime / Duration;

            // Get the bezier value
            float curveValue = ColorCurve.Evaluate(progress);

            // Lerp between values using the bezier value
            textMesh.color = Color.Lerp(currentColor, _startColor, curveValue);

            // Quit the loop
            if (elapsedTime >= Duration) { done = true; }

            yield return null;
        }
    }

    void Start()
    {
        HandleReportedGaze.FocusedObject += HandleReportedGazeOnFocusedObject;

        // Original text color, taken once in Start as the target for every lose-focus fade.
        _startColor = gameObject.GetComponent<TextMesh>().color;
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
        // Ignores loss of focus for a node that was never focused, since every focus event for
        // another object lands here.
        if (!_hasBeenFocused) { return; }

        _hasBeenFocused = false;

        StopAllCoroutines();
        StartCoroutine(HasLostFocus());
    }

}
