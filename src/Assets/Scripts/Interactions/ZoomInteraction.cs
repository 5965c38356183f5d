/*
 * Plays a zoom demonstration. MainLoop clears old animator triggers, waits for the zoom canvas to
 * fade toward alpha 1, fires Start on the fingers animator, waits 3 s and then scales _zoomObject
 * to twice unit size over 1 s. Stop halts this, and CleanUp fades the canvas back to its starting
 * alpha, fades the fingers sprite toward alpha 1, scales the object back to Vector3.one and fires
 * Reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ZoomInteraction : RunnableBase
{
    [SerializeField]
    private float _fadeDuration;
    [SerializeField]
    private CanvasGroup _zoomCanvas;
    [SerializeField]
    private Animator _fingersAnimator;
    [SerializeField]
    private GameObject _zoomObject;

    private float _startAlphaValue;

    public override void Run()
    {
        StopAllCoroutines();
        StartCoroutine(MainLoop());
    }

    public override void Stop()
    {
        StopAllCoroutines();
        CleanUp();
    }

    private void Start()
    {
        _startAlphaValue = _zoomCanvas.alpha;
    }

    private IEnumerator MainLoop()
    {
        // Both triggers are cleared first, so one left set by an earlier Run or Stop cannot fire
        // as soon as the animator next evaluates.
        _fingersAnimator.ResetTrigger("Reset");
        _fingersAnimator.ResetTrigger("Start");

        yield return StartCoroutine(UtilityEnumerator.FadeTo(1, _zoomCanvas, _fadeDuration,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));

        _fingersAnimator.SetTrigger("Start");

        yield return new WaitForSeconds(3);

        StartCoroutine(UtilityEnumerator.ScaleTo(Vector3.one * 2, _zoomObject, 1,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f), false));

        yield return new WaitForSeconds(1);
        
    }

    private void CleanUp()
    {
        StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, _zoomCanvas, _fadeDuration,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));

        StartCoroutine(UtilityEnumerator.FadeTo(1, _fingersAnimator.GetComponent<SpriteRenderer>(), _fadeDuration,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));

        StartCoroutine(UtilityEnumerator.ScaleTo(Vector3.one, _zoomObject, 1,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f), false));

        // Reset stays set until the animator consumes it or MainLoop clears it on the next Run.
        _fingersAnimator.SetTrigger("Reset");
    }
}
