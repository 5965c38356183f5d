/*
 * Shows a sprite that plays appear and away animations according to gaze. Run restarts MainLoop
 * and enables the dim-screen component. MainLoop moves the collider's center z to -0.1, waits for
 * the sprite's fade toward 1 to finish, then alternates without end between waiting for gaze and
 * waiting for gaze to stay away for _gazeLeaveDuration. Stop halts the coroutines, restores the
 * collider z, fades back to the start alpha and sets the Away state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PresenceInteraction : RunnableBase
{
    [SerializeField]
    private float _gazeLeaveDuration;
    [SerializeField]
    private float _fadeDuration;
    [SerializeField]
    private BoxCollider _boxCollider;
    [SerializeField]
    private float _boxColliderZOnHide;

    private Animator _animator;
    private SpriteRenderer _spriteRenderer;
    private GazeAwareComponent _gazeAwareComponent;

    private float _startAlphaValue;
    [SerializeField]
    private PresenceDimScreen _dimScreenScript;

    public override void Run()
    {
        StopAllCoroutines();
        StartCoroutine(MainLoop());

        _dimScreenScript.enabled = true;
    }

    public override void Stop()
    {
        StopAllCoroutines();
        CleanUp();
    }

    private void Start()
    {
        _spriteRenderer = this.GetComponent<SpriteRenderer>();
        _gazeAwareComponent = this.GetComponent<GazeAwareComponent>();
        _startAlphaValue = _spriteRenderer.color.a;

        _animator = this.GetComponent<Animator>();
    }

    private IEnumerator MainLoop()
    {
        //make boxcollider movable for interaction
        var center = _boxCollider.center;
        _boxCollider.center = new Vector3(center.x, center.y, -0.1f);

        // Yielded, so gaze is not watched until the fade-in has finished.
        yield return StartCoroutine(UtilityEnumerator.FadeTo(1, _spriteRenderer, _fadeDuration,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));

        while (true)
        {
            yield return new WaitUntil(() => _gazeAwareComponent.HasGaze);

            //Start sun animations
            _animator.SetBool("Appear", true);
            // Appear and Away are always set to opposite values, here and in CleanUp.
            _animator.SetBool("Away", false);
            yield return StartCoroutine(LookForAndDelayGazeLeave());

            //Stop sun animations
            _animator.SetBool("Appear", false);
            _animator.SetBool("Away", true);
        }
    }

    private IEnumerator LookForAndDelayGazeLeave()
    {
        float elapsedTimeSinceGazeLeave = 0.0f;

        // Counts only continuous absence: any frame with gaze resets the count. For example, with
        // 2 s configured, 1.5 s away and then a glance back starts over from 0.
        while (elapsedTimeSinceGazeLeave < _gazeLeaveDuration)
        {
            if (!_gazeAwareComponent.HasGaze)
            {
                elapsedTimeSinceGazeLeave += Time.deltaTime;
            }
            else if (elapsedTimeSinceGazeLeave > 0.0f)
            {
                elapsedTimeSinceGazeLeave = 0.0f;
            }

            yield return null;
        }
    }

    private void CleanUp()
    {
        //make boxcollider non movable for interaction
        var center = _boxCollider.center;
        _boxCollider.center = new Vector3(center.x, center.y, _boxColliderZOnHide);

        StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, _spriteRenderer, _fadeDuration,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));

        //Stop sun animations
        _animator.SetBool("Appear", false);
        _animator.SetBool("Away", true);
    }

    
}
