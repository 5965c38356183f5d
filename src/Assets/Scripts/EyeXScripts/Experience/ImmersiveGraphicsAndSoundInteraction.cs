/*
 * While running, moves a box collider forward, starts the sun object and fades this sprite to full
 * alpha. It then shows a second sprite whenever gaze lands on this object: a one-second fade in
 * when gaze arrives, and a one-second fade out once gaze has stayed away for _gazeLeaveDuration.
 * Stop restores the collider depth, stops the sun and fades both sprites to this sprite's starting
 * alpha.
 */
using System.Collections;
using UnityEngine;

public class ImmersiveGraphicsAndSoundInteraction : RunnableBase
{
    [SerializeField]
    private SpriteRenderer _secondImageRenderer;

    [SerializeField]
    private float _gazeLeaveDuration;

    [SerializeField]
    private float _fadeDuration;

    [SerializeField]
    private BoxCollider _boxCollider;

    [SerializeField]
    private float _boxColliderZOnHide;

    [SerializeField]
    private SunEnterExit _theSun;

    private SpriteRenderer _spriteRenderer;
    private GazeAwareComponent _gazeAwareComponent;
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

    void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _gazeAwareComponent = GetComponent<GazeAwareComponent>();
        // CleanUp also uses this as the target for the second sprite, so both sprites end at this
        // alpha.
        _startAlphaValue = _spriteRenderer.color.a;
    }

    private IEnumerator MainLoop()
    {
        var initialCenter = _boxCollider.center;
        _boxCollider.center = new Vector3(initialCenter.x, initialCenter.y, -0.1f);

        _theSun.Run();

        yield return StartCoroutine(UtilityEnumerator.FadeTo(1, _spriteRenderer, _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));

        while (true)
        {
            yield return new WaitUntil(() => _gazeAwareComponent.HasGaze);
            
            // The fade in finishes before absence is counted, so even a brief glance shows the
            // whole fade.
            yield return StartCoroutine(UtilityEnumerator.FadeTo(1.0f, _secondImageRenderer, 1, AnimationCurve.EaseInOut(0, 0, 1, 1)));

            yield return StartCoroutine(LookForAndDelayGazeLeave());

            yield return StartCoroutine(UtilityEnumerator.FadeTo(0f, _secondImageRenderer, 1f, AnimationCurve.EaseInOut(0, 0, 1, 1)));
        }
    }

    private IEnumerator LookForAndDelayGazeLeave()
    {
        var elapsedTimeSinceGazeLeave = 0f;
        // Time away adds up only while gaze stays absent and drops back to zero on any frame that
        // has gaze.
        while (elapsedTimeSinceGazeLeave < _gazeLeaveDuration)
        {
            if (!_gazeAwareComponent.HasGaze)
            {
                elapsedTimeSinceGazeLeave += Time.deltaTime;
            }
            else if (elapsedTimeSinceGazeLeave > 0)
            {
                elapsedTimeSinceGazeLeave = 0;
            }
            yield return null;
        }
    }

    private void CleanUp()
    {
        var center = _boxCollider.center;
        _boxCollider.center = new Vector3(center.x, center.y, _boxColliderZOnHide);

        _theSun.Stop();

        // Started after Stop's StopAllCoroutines, so Stop does not cancel these fades, but a later
        // Run does.
        StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, _spriteRenderer, _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));
        StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, _secondImageRenderer, _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));
    }

}
