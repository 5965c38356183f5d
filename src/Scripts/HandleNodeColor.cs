/*
 * Tints this node's material toward FocusedColor when it is gazed at, and back to its original
 * color when another object takes focus. Start stores the original color and subscribes to
 * HandleReportedGaze.FocusedObject. Each event restarts the gain-focus fade, or the lose-focus
 * fade if this node was focused. StopAllCoroutines before each start means the newest fade wins
 * and begins from whatever color is current.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Changes the color of the node on focus or no focus.
/// </summary>
public class HandleNodeColor : MonoBehaviour
{
    private Color _startColor;
    public Color FocusedColor = Color.cyan;
    public AnimationCurve ColorCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float Duration = 1.0f;
    /// <summary>
    /// True from the moment this node gains focus until its lose-focus fade starts, so later events
    /// about other nodes do not restart the fade back.
    /// </summary>
    private bool _hasBeenFocused;

    public IEnumerator HasGainedFocus()
    {
        // Renderer.material gives this renderer its own material instance, so only this node is
        // recolored.
        var material = gameObject.GetComponent<Renderer>().material;
        var currentColor = material.color;
        var elapsedTime = 0f;
        var done = false;

        while (!done)
        {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / Duration;
            var curveValue = ColorCurve.Evaluate(progress);
            material.color = Color.Lerp(currentColor, FocusedColor, curveValue);

            // The done flag lets the last pass run with elapsedTime at or past Duration, so the
            // curve is evaluated at a progress of at least 1 before the loop ends.
            if (elapsedTime >= Duration)
            {
                done = true;
            }
            yield return null;
        }
    }

    public IEnumerator HasLostFocus()
    {
        var material = gameObject.GetComponent<Renderer>().material;
        var currentColor = material.color;
        var elapsedTime = 0f;
        var done = false;

        while (!done)
        {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / Duration;
            var curveValue = ColorCurve.Evaluate(progress);
            material.color = Color.Lerp(currentColor, _startColor, curveValue);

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
        _startColor = gameObject.GetComponent<Renderer>().material.color;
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
