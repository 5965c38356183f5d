/*
 * Runs a scripted scroll demonstration and undoes it on stop. Run restarts MainLoop, which moves
 * every child box collider forward to z = -0.1 and fades the scroll canvas to 0.3 alpha. It then
 * triggers the fingers animation and, 2.4 s later, nudges the vertical scrollbar down and locks
 * it. Stop halts all coroutines and CleanUp reverses each step: colliders go back to the
 * configured z, the scrollbar is reset and unlocked, and the canvases and finger sprite fade.
 * Start must run before Stop, since CleanUp fades back to the alpha that Start captures.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScrollInteraction : RunnableBase
{
    [SerializeField]
    private float _gazeLeaveDuration;
    [SerializeField]
    private float _fadeDuration;
    [SerializeField]
    private float _boxColliderZOnHide;
    [SerializeField]
    private ScrollRect _scrollComponent;
    [SerializeField]
    private CanvasGroup _scrollCanvas;
    [SerializeField]
    private CanvasGroup _secondScrollCanvas;
    [SerializeField]
    private Animator _fingersAnimator;
    [SerializeField]
    private GazeAwareComponent _firstgazeAwareComponent;
    [SerializeField]
    private GazeAwareComponent _secondGazeAwareComponent;

    private float _startAlphaValue;
    private float _midAlphaValue;

    public override void Run()
    {
        // Stopping first keeps repeated Run calls from stacking several MainLoops that fight over
        // the same canvas and animator.
        StopAllCoroutines();
        StartCoroutine(MainLoop());
    }

    public override void Stop()
    {
        StopAllCoroutines();
        // CleanUp starts its own fade coroutines, so it has to come after StopAllCoroutines or
        // those fades would be cancelled at once.
        CleanUp();
    }

    private void Start()
    {
        // Stored so CleanUp can fade the canvas back to its authored alpha instead of a fixed
        // value.
        _startAlphaValue = _scrollCanvas.alpha;
        _midAlphaValue = 0.3f;
    }

    private IEnumerator MainLoop()
    {
        // Clears both triggers so a Reset left set by an earlier CleanUp cannot fire alongside the
        // Start trigger set below.
        _fingersAnimator.ResetTrigger("Reset");
        _fingersAnimator.ResetTrigger("Start");

        //make boxcollider movable for interaction
        var boxColliders = this.GetComponentsInChildren<BoxCollider>();
        foreach (var _boxCollider in boxColliders)
        {
            var center = _boxCollider.center;
            // Only z changes, and x and y are kept; CleanUp later sets z to _boxColliderZOnHide.
            _boxCollider.center = new Vector3(center.x, center.y, -0.1f);
        }

        // Awaited, so the finger animation only starts once the canvas has reached 0.3 alpha.
        yield return StartCoroutine(UtilityEnumerator.FadeTo(_midAlphaValue, _scrollCanvas, _fadeDuration,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));

        _fingersAnimator.SetTrigger("Start");

        yield return new WaitForSeconds(2.4f);

        // Not awaited, so it runs during the following 1.6 s wait; being started on this
        // component, StopAllCoroutines also ends it.
        StartCoroutine(AnimateScroll(1));

        yield return new WaitForSeconds(1.6f);
    }

    private IEnumerator AnimateScroll(float duration)
    {
        float elapsedTime = 0.0f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            // Lowers the value by one fifth of frame time each frame, so a 1 s run drops it by
            // about 0.2, e.g. from 1 to roughly 0.8.
            _scrollComponent.verticalScrollbar.value -= (Time.deltaTime/5);
            yield return null;
        }

        // Locks the scrollbar after the scripted motion; CleanUp unlocks it.
        _scrollComponent.verticalScrollbar.interactable = false;
    }

    private void CleanUp()
    {
        var boxColliders = this.GetComponentsInChildren<BoxCollider>();
        foreach (var _boxCollider in boxColliders)
        {
            var center = _boxCollider.center;
            _boxCollider.center = new Vector3(center.x, center.y, _boxColliderZOnHide);
        }

        StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, _scrollCanvas, _fadeDuration,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));

        StartCoroutine(UtilityEnumerator.FadeTo(0, _secondScrollCanvas, _fadeDuration,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));

        StartCoroutine(UtilityEnumerator.FadeTo(1, _fingersAnimator.GetComponent<SpriteRenderer>(), _fadeDuration,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));
        // Puts the scrollbar back to 1, the value the scripted scroll started from after a reset.
        _scrollComponent.verticalScrollbar.value = 1;
        _scrollComponent.verticalScrollbar.interactable = true;

        _fingersAnimator.SetTrigger("Reset");
    }
}
