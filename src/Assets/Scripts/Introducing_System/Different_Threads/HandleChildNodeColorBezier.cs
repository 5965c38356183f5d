/*
 * Fades this object's material color toward FocusedColor when run and back to the color it had at
 * Start when stopped. Run and Stop each cancel running coroutines first, so a new fade starts from
 * whatever color the last one reached. Abort halts a fade in place without restoring anything.
 */
using System.Collections;
using UnityEngine;

public class HandleChildNodeColorBezier : AbortableRunnableBase
{
    public Color FocusedColor = Color.cyan;
    public AnimationCurve ColorCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float Duration = 1f;

    private Color _startColor;
    private bool _hasBeenFocused;

    public override IEnumerator Run()
    {
        _hasBeenFocused = true;
        StopAllCoroutines();
        yield return StartCoroutine(HasGainedFocus());
    }

    public override void Stop()
    {
        // Stop without a prior Run does nothing, so the start color is only restored after a focus
        // fade.
        if (!_hasBeenFocused)
        {
            return;
        }
        _hasBeenFocused = false;
        StopAllCoroutines();
        StartCoroutine(HasLostFocus());
    }

    public override void Abort()
    {
        StopAllCoroutines();
    }

    public IEnumerator HasGainedFocus()
    {
        Material material = gameObject.GetComponent<Renderer>().material;
        Color currentColor = material.color;
        float elapsedTime = 0;
        bool done = false;
        while (!done)
        {
            elapsedTime += Time.deltaTime;
            // With Duration 1 and 0.5 seconds elapsed, progress is 0.5 and the ease-in-out curve
            // gives 0.5, a color halfway between the two.
            float progress = elapsedTime / Duration;
            float curveValue = ColorCurve.Evaluate(progress);
            material.color = Color.Lerp(currentColor, FocusedColor, curveValue);
            // The loop ends on the frame where elapsed time reaches Duration.
            if (elapsedTime >= Duration)
            {
                done = true;
            }
            yield return null;
        }
    }

    public IEnumerator HasLostFocus()
    {
        Material material = gameObject.GetComponent<Renderer>().material;
        Color currentColor = material.color;
        float elapsedTime = 0;
        bool done = false;
        while (!done)
        {
            elapsedTime += Time.deltaTime;
            float progress = elapsedTime / Duration;
            float curveValue = ColorCurve.Evaluate(progress);
            material.color = Color.Lerp(currentColor, _startColor, curveValue);
            if (elapsedTime >= Duration)
            {
                done = true;
            }
            yield return null;
        }
    }
    

    // Use this for initialization
    private void Start()
    {
        _startColor = gameObject.GetComponent<Renderer>().material.color;
    }
}
