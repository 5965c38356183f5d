/*
 * Runs a pointer exercise in which a sprite pointer follows raw mouse motion but jumps to the
 * eye-fixation point when the mouse moves toward it from far enough away. Run restarts MainLoop,
 * which resets the pointer, starts the fixation provider, brings the collider forward and fades
 * the pointer in. It then runs HandleTargets alongside FollowEyePosition: HandleTargets lights one
 * target at a time and moves on once the pointer comes within reach. Stop kills every coroutine
 * and starts CleanUp, which stops the provider and fades everything back. Start must have run
 * before Run, because it caches the transform, the starting alpha and the provider.
 */
using System.Collections;
using System.Collections.Generic;
using Tobii.EyeX.Framework;
using UnityEngine;

class MouseAndTouchpadInteraction : RunnableBase
{
    [SerializeField]
    private SpriteRenderer _mousePointerSpriteRenderer;

    [SerializeField]
    private AnimationCurve _mousePointerWarpAnimationCurve;

    [SerializeField]
    private AnimationCurve _pointerStartColorAnimationCurve;

    [SerializeField]
    private AnimationCurve _pointerEndColorAnimationCurve;

    [SerializeField]
    private float _fadeDuration;

    [SerializeField]
    private BoxCollider _boxCollider;

    [SerializeField]
    private float _boxColliderZOnHide;

    [SerializeField]
    private LineRenderer _pointerTrail;

    [SerializeField]
    private List<SpriteRenderer> _targets;

    private Transform _mouseTransform;

    /// <summary>
    /// Pointer alpha read in Start; CleanUp fades the pointer back to this value.
    /// </summary>
    private float _startAlphaValue;

    /// <summary>
    /// Started in MainLoop and stopped in CleanUp, so it only delivers data while the exercise
    /// runs.
    /// </summary>
    private IEyeXDataProvider<EyeXFixationPoint> _fixationDataProvider;

    public override void Run()
    {
        // Ends any earlier MainLoop, HandleTargets or CleanUp so repeated Run calls do not stack
        // endless loops.
        StopAllCoroutines();
        StartCoroutine(MainLoop());
    }

    public override void Stop()
    {
        StopAllCoroutines();
        // Started after StopAllCoroutines, since calling that afterwards would also kill CleanUp.
        StartCoroutine(CleanUp());
    }

    private void Start()
    {
        _mouseTransform = _mousePointerSpriteRenderer.transform;
        _startAlphaValue = _mousePointerSpriteRenderer.GetComponent<SpriteRenderer>().color.a;
        _fixationDataProvider = EyeXHost.GetInstance().GetFixationDataProvider(FixationDataMode.Sensitive);
    }

    private IEnumerator MainLoop()
    {
        _mouseTransform.localPosition = Vector3.zero;

        _fixationDataProvider.Start();

        // Pulls the collider to z -0.1 while running; CleanUp pushes it back to
        // _boxColliderZOnHide.
        _boxCollider.center = new Vector3(_boxCollider.center.x, _boxCollider.center.y, -0.1f);

        yield return StartCoroutine(UtilityEnumerator.FadeTo(1.0f, _mousePointerSpriteRenderer, _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));
        // Not awaited, so target cycling runs in parallel with the endless FollowEyePosition loop
        // below.
        StartCoroutine(HandleTargets());

        yield return StartCoroutine(FollowEyePosition());
    }

    private IEnumerator HandleTargets()
    {
        foreach (var spriteRenderer in _targets)
        {
            StartCoroutine(UtilityEnumerator.FadeTo(0.0f, spriteRenderer, _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));
        }

        // The per-target fades were started without waiting, so this wait lets them all finish
        // together.
        yield return new WaitForSeconds(_fadeDuration);

        var activatedTargetIndex = 0;
        yield return StartCoroutine(UtilityEnumerator.FadeTo(1.0f, _targets[activatedTargetIndex], 0.5f, AnimationCurve.Linear(0, 0, 1, 1)));
        while (true)
        {
            var distanceToPointer = Vector3.Distance(_mousePointerSpriteRenderer.gameObject.transform.position, _targets[activatedTargetIndex].transform.position);
            // World-space distance test, checked once per frame. For example, a pointer 2.5 units
            // from the lit target triggers the switch. An empty _targets list throws when indexed.
            if (distanceToPointer < 3f)
            {
                yield return StartCoroutine(UtilityEnumerator.FadeTo(0.0f, _targets[activatedTargetIndex], 0.5f, AnimationCurve.Linear(0, 0, 1, 1)));
                activatedTargetIndex++;
                // Wraps around. With 4 targets, index 3 becomes 4, which is greater than 3, so it
                // resets to 0.
                if (activatedTargetIndex > _targets.Count - 1)
                {
                    activatedTargetIndex = 0;
                }
                yield return StartCoroutine(UtilityEnumerator.FadeTo(1.0f, _targets[activatedTargetIndex], 0.5f, AnimationCurve.Linear(0, 0, 1, 1)));
            }
            yield return null;
        }
    }

    private IEnumerator FollowEyePosition()
    {
        while (true)
        {
            var gazePointScreenSpace = _fixationDataProvider.Last.GazePoint.Screen;
            // NaN coordinates mean no fixation is available yet, so the loop polls frame by frame
            // until a valid point arrives.
            while (float.IsNaN(gazePointScreenSpace.x) || float.IsNaN(gazePointScreenSpace.y))
            {
                yield return null;
                gazePointScreenSpace = _fixationDataProvider.Last.GazePoint.Screen;
            }

            Vector3 mouseDelta = new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0);
            var mouseDeltaMagnitude = mouseDelta.magnitude;
            var gazeWorldPos =
                Camera.main.ScreenToWorldPoint(new Vector3(gazePointScreenSpace.x, gazePointScreenSpace.y,
                    38));
            var distanceFromGazeToMouse = Vector3.Distance(_mouseTransform.position, gazeWorldPos);
            var pointerScreenSpacePos = Camera.main.WorldToScreenPoint(_mouseTransform.position);
            // The direction is measured in screen pixels from pointer to gaze, while the distance
            // above is in world units.
            var directionVector = new Vector3(gazePointScreenSpace.x, gazePointScreenSpace.y, 0) - pointerScreenSpacePos;
            var dotProduct = Vector3.Dot(mouseDelta.normalized, directionVector.normalized);
            // A positive dot product means the mouse moves within 90 degrees of the gaze
            // direction. For example, a delta of (1,0) with the gaze straight to the right gives
            // 1.
            bool mouseTowards = dotProduct > 0.0f;
            // A warp needs all three conditions. A pointer 10 units from the gaze with delta
            // magnitude 0.5 moving toward it warps; the same case with magnitude 0.2 just
            // translates.
            if (mouseTowards && distanceFromGazeToMouse > 7.5 && mouseDeltaMagnitude > 0.3f)
            {
                var oldMousePosition = _mouseTransform.position;
                // MoveTo receives the target in this object's local space.
                var localGazePos = transform.InverseTransformPoint(gazeWorldPos);
                StartCoroutine(UtilityEnumerator.MoveTo(localGazePos, _mousePointerSpriteRenderer.gameObject, 0.15f,
                    _mousePointerWarpAnimationCurve));
                // Awaiting the 0.15 s trail stops mouse deltas being applied while the 0.15 s move
                // is in progress.
                yield return StartCoroutine(PlayTrailAnimation(oldMousePosition, gazeWorldPos));
            }
            else
            {
                _mouseTransform.Translate(mouseDelta);
            }

            yield return null;
        }
    }

    private IEnumerator PlayTrailAnimation(Vector3 oldPointerPosition, Vector3 newPointerPosition)
    {
        // Both trail ends are shifted by 0.5 in x and y.
        Vector3 offset = new Vector3(0.5f, 0.5f, 0);
        _pointerTrail.SetPosition(0, oldPointerPosition - offset);
        _pointerTrail.SetPosition(1, newPointerPosition - offset);
        yield return StartCoroutine(FadeLineRenderer());
        yield return null;
    }

    private IEnumerator FadeLineRenderer()
    {
        float elapsedTime = 0;
        // Progress is elapsed / 0.15. After 0.05 s it is about 0.33, and the last frame can
        // slightly exceed 1 before the loop ends.
        float duration = 0.15f;
        float progress = 0;

        var startColor = Color.grey;
        // The trail stays grey; only the alpha at each end is driven by its own curve.
        var endColor = Color.grey;

        startColor.a = 0f;
        endColor.a = 0f;
        while (progress < 1.0f)
        {
            elapsedTime += Time.deltaTime;
            progress = elapsedTime / duration;

            var startColorCurveValue = _pointerStartColorAnimationCurve.Evaluate(progress);
            var endColorCurveValue = _pointerEndColorAnimationCurve.Evaluate(progress);

            startColor.a = startColorCurveValue;
            endColor.a = endColorCurveValue;

            _pointerTrail.SetColors(startColor, endColor);
            yield return null;
        }
    }

    private IEnumerator CleanUp()
    {
        _fixationDataProvider.Stop();

        // The trail is hidden at once instead of fading.
        _pointerTrail.SetColors(Color.clear, Color.clear);
        _boxCollider.center = new Vector3(_boxCollider.center.x, _boxCollider.center.y, _boxColliderZOnHide);

        foreach (var spriteRenderer in _targets)
        {
            StartCoroutine(UtilityEnumerator.FadeTo(0.0f, spriteRenderer, _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));
        }

        // The wait ensures the position reset below happens only after the pointer has faded back.
        yield return
            StartCoroutine(
                UtilityEnumerator.FadeTo(_startAlphaValue, _mousePointerSpriteRenderer, _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));

        _mouseTransform.localPosition = Vector3.zero;
    }
}
