/*
 * Fades the TextMesh color toward FocusedColor on Run and back to the color it had at Start on
 * Stop, following ColorCurve over Duration seconds. Each call cancels running coroutines first, so
 * a reversed fade begins from the color the interrupted one reached. Stop before any Run does
 * nothing.
 */
using System.Collections;
using UnityEngine;

public class HandleChildTextColorBezier : RunnableBase
{
    public Color FocusedColor = Color.cyan;
    public AnimationCurve ColorCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float Duration = 1f;

    private Color _startColor;
    private bool _hasBeenFocused;

    public override void Run()
    {
        _hasBeenFocused = true;
        StopAllCoroutines();
        StartCoroutine(HasGainedFocus());
    }

    public override void Stop()
    {
        if (!_hasBeenFocused)
        {
            return;
        }
        _hasBeenFocused = false;
        StopAllCoroutines();
        StartCoroutine(HasLostFocus());
    }

    public IEnumerator HasGainedFocus()
    {
        TextMesh textMesh = gameObject.GetComponent<TextMesh>();
        // The fade interpolates from the color at this moment, not from the start color, so a
        // half-finished fade continues smoothly.
        Color currentColor = textMesh.color;
        float elapsedTime = 0;
        bool done = false;
        while (!done)
        {
            elapsedTime += Time.deltaTime;
            float progress = elapsedTime / Duration;
            float curveValue = ColorCurve.Evaluate(progress);
            textMesh.color = Color.Lerp(currentColor, FocusedColor, curveValue);
            if (elapsedTime >= Duration)
            {
                done = true;
            }
            yield return null;
        }
    }

    public IEnumerator HasLostFocus()
    {
        TextMesh textMesh = gameObject.GetComponent<TextMesh>();
        Color currentColor = textMesh.color;
        float elapsedTime = 0;
        bool done = false;
        while (!done)
        {
            elapsedTime += Time.deltaTime;
            float progress = elapsedTime / Duration;
            float curveValue = ColorCurve.Evaluate(progress);
            // For example, Duration 2 and 1 second elapsed gives progress 0.5, halfway back to the
            // start color on the default curve.
            textMesh.color = Color.Lerp(currentColor, _startColor, curveValue);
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
        _startColor = gameObject.GetComponent<TextMesh>().color;
    }
}
