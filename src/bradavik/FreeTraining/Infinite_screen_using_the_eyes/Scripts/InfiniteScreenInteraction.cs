/*
 * Pans a background image by gaze. Run raises the box colliders and fades this sprite and the
 * background sprite in. It then loops forever: it waits until any of four gaze-aware regions is
 * looked at and slides the background to a fixed x or y for that direction. Stop halts every
 * coroutine, and CleanUp lowers the colliders, slides the background back to (0, 0.166) and fades
 * both sprites back to the alpha cached in Start. Start must have run before Run or Stop, because
 * both use the renderers and alpha it caches.
 */
using System.Collections;
using UnityEngine;

public class InfiniteScreenInteraction : RunnableBase
{
    [SerializeField]
    private GazeAwareComponent _gazeAwareLeft;

    [SerializeField]
    private GazeAwareComponent _gazeAwareRight;

    [SerializeField]
    private GazeAwareComponent _gazeAwareUp;

    [SerializeField]
    private GazeAwareComponent _gazeAwareDown;

    [SerializeField]
    private GameObject _backgroundImageObject;

    [SerializeField]
    private float _fadeDuration;

    [SerializeField]
    private BoxCollider[] _boxColliders;

    [SerializeField]
    private float _boxColliderZOnHide;

    private SpriteRenderer _spriteRenderer;

    private SpriteRenderer _backgroundSpriteRenderer;

    /// <summary>
    /// Alpha of this object's sprite at Start; CleanUp fades both sprites back to it.
    /// </summary>
    private float _startAlphaValue;

    public override void Run()
    {
        // Clearing earlier coroutines first keeps a repeated Run, or a CleanUp still fading, from
        // driving the same sprites as the new loop.
        StopAllCoroutines();
        StartCoroutine(MainLoop());
    }

    public override void Stop()
    {
        StopAllCoroutines();
        // CleanUp is called after StopAllCoroutines, so the coroutines it starts are not
        // cancelled.
        CleanUp();
    }

    private void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _backgroundSpriteRenderer = _backgroundImageObject.GetComponent<SpriteRenderer>();
        _startAlphaValue = _spriteRenderer.color.a;
    }

    private IEnumerator MainLoop()
    {
        foreach (var boxCollider in _boxColliders)
        {
            boxCollider.center = new Vector3(boxCollider.center.x, boxCollider.center.y, -0.1f);
        }

        // Only this sprite's fade is awaited; both fades use _fadeDuration, so they end together.
        StartCoroutine(
            UtilityEnumerator.FadeTo(1.0f, _backgroundSpriteRenderer, _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));
        yield return
            StartCoroutine(
                UtilityEnumerator.FadeTo(1.0f, _spriteRenderer, _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));

        while (true)
        {
            // Blocks until at least one region has gaze, so the loop does not spin while nobody is
            // looking.
            yield return new WaitUntil(() => _gazeAwareLeft.HasGaze
                                             || _gazeAwareRight.HasGaze
                                             || _gazeAwareUp.HasGaze
                                             || _gazeAwareDown.HasGaze);

            var oldPos = _backgroundImageObject.transform.localPosition;

            // Each move lasts 1.0 and is awaited, so right is tested only after the left move
            // ends, using the gaze at that moment.
            if (_gazeAwareLeft.HasGaze)
            {
                yield return StartCoroutine(UtilityEnumerator.MoveTo(new Vector3(0.38f, oldPos.y, oldPos.z),
                    _backgroundImageObject, 1.0f, AnimationCurve.EaseInOut(0, 0, 1, 1)));
            }
            if (_gazeAwareRight.HasGaze)
            {
                yield return StartCoroutine(UtilityEnumerator.MoveTo(new Vector3(-0.38f, oldPos.y, oldPos.z),
                    _backgroundImageObject, 1.0f, AnimationCurve.EaseInOut(0, 0, 1, 1)));
            }
            // Re-read so the vertical move keeps the x reached by any horizontal move instead of
            // snapping back to the earlier x.
            oldPos = _backgroundImageObject.transform.localPosition;
            if (_gazeAwareUp.HasGaze)
            {
                yield return StartCoroutine(UtilityEnumerator.MoveTo(new Vector3(oldPos.x, -0.04f, oldPos.z),
                    _backgroundImageObject, 1.0f, AnimationCurve.EaseInOut(0, 0, 1, 1)));
            }
            if (_gazeAwareDown.HasGaze)
            {
                yield return StartCoroutine(UtilityEnumerator.MoveTo(new Vector3(oldPos.x, 0.32f, oldPos.z),
                    _backgroundImageObject, 1.0f, AnimationCurve.EaseInOut(0, 0, 1, 1)));
            }
        }
    }

    private void CleanUp()
    {
        foreach (var boxCollider in _boxColliders)
        {
            boxCollider.center = new Vector3(boxCollider.center.x, boxCollider.center.y, _boxColliderZOnHide);
        }
        var pos = _backgroundImageObject.transform.localPosition;

        StartCoroutine(UtilityEnumerator.MoveTo(new Vector3(0.0f, 0.166f, pos.z), _backgroundImageObject, 1.0f, AnimationCurve.EaseInOut(0, 0, 1, 1)));
        StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, _spriteRenderer, _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));
        StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, _backgroundSpriteRenderer, _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));
    }
}
