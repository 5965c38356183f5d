/*
 * Pulses a UI image while running. It grows to 1.3 times its starting scale while fading to alpha
 * 0.1, pauses, shrinks back while fading to full alpha, pauses again and repeats. Stop snaps alpha
 * to 1 and animates the scale back.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GetStartedCircle : RunnableBase
{
    [SerializeField]
    private AnimationCurve _animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    [SerializeField]
    private float _duration;

    [SerializeField]
    private float _pauseDuration;

    private Vector3 _startScale;

    public override void Run()
    {
        StopAllCoroutines();
        StartCoroutine(MainLoop());
    }

    public override void Stop()
    {
        StopAllCoroutines();

        var image = GetComponent<Image>();
        var color = image.color;
        image.color = new Color(color.r, color.g, color.b, 1);
        StartCoroutine(UtilityEnumerator.ScaleTo(_startScale, gameObject, _duration, _animationCurve));
    }

    void Start()
    {
        // Every scale target is based on this value, so Run must come after Start; before Start it
        // is zero.
        _startScale = transform.localScale;
    }

    private IEnumerator MainLoop()
    {
        var imageComponent = GetComponent<Image>();
        while (true)
        {
            // Started as a separate coroutine, so the fade runs alongside the scale that the loop
            // waits on.
            StartCoroutine(UtilityEnumerator.FadeTo(0.1f, imageComponent, _duration, _animationCurve));
            yield return UtilityEnumerator.ScaleTo(_startScale * 1.3f, gameObject, _duration, _animationCurve);

            yield return new WaitForSeconds(_pauseDuration);

            StartCoroutine(UtilityEnumerator.FadeTo(1.0f, imageComponent, _duration, _animationCurve));
            yield return UtilityEnumerator.ScaleTo(_startScale, gameObject, _duration, _animationCurve, true);

            yield return new WaitForSeconds(_pauseDuration);
        }
    }
}
