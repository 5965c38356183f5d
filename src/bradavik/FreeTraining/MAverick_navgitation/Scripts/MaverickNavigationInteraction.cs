/*
 * Runs a demo that highlights navigation zones at random. About once a second one zone's Animator
 * gets "HasFocus" and is drawn on top, and the others lose focus. On roughly a quarter of rounds
 * it is "pressed", optionally hiding the other zones for a while. Run restarts MainLoop, which
 * moves the colliders forward and fades in this sprite and every zone child sprite. Stop halts
 * everything, restores collider depth and the original sprite image, and fades the sprites back.
 * Start caches the sprite, image and alpha that Stop restores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class MaverickNavigationInteraction : RunnableBase
{
    [SerializeField]
    private float _fadeDuration;

    [SerializeField]
    private BoxCollider _boxCollider;

    [SerializeField]
    private List<BoxCollider> _boxColliders;

    [SerializeField]
    private float _boxColliderZOnHide;

    [SerializeField]
    private bool _hideOthersOnSelect;

    [SerializeField]
    private List<GazeAwareComponent> _navigationZones = new List<GazeAwareComponent>();

    [SerializeField]
    private List<Animator> _navigationZoneAnimators = new List<Animator>();

    private SpriteRenderer _spriteRenderer;

    private float _startAlphaValue;

    private Sprite _startImage;

    public override void Run()
    {
        // Stops an earlier MainLoop so repeated Run calls do not run parallel focus loops.
        StopAllCoroutines();
        StartCoroutine(MainLoop());
    }

    public override void Stop()
    {
        StopAllCoroutines();
        _boxCollider.center = new Vector3(_boxCollider.center.x, _boxCollider.center.y, _boxColliderZOnHide);
        foreach (var boxCollider in _boxColliders)
        {
            boxCollider.center = new Vector3(boxCollider.center.x, boxCollider.center.y, _boxColliderZOnHide);
        }
        _spriteRenderer.sprite = _startImage;
        for (var i = 0; i < _navigationZoneAnimators.Count; i++)
        {
            foreach (var sr in _navigationZoneAnimators[i].GetComponentsInChildren<SpriteRenderer>())
            {
                // Zone child sprites are faded to this object's starting alpha, not to their own.
                StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, sr, _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));
            }
        }
        StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, _spriteRenderer, _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));
    }

    private void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _startImage = _spriteRenderer.sprite;
        _startAlphaValue = _spriteRenderer.color.a;
    }

    private IEnumerator MainLoop()
    {
        // The main collider goes to z -0.1 and the listed colliders to -0.2, both undone by Stop.
        _boxCollider.center = new Vector3(_boxCollider.center.x, _boxCollider.center.y, -0.1f);
        foreach (var boxCollider in _boxColliders)
        {
            var centerOfCollider = boxCollider.center;
            boxCollider.center = new Vector3(centerOfCollider.x, centerOfCollider.y, -0.2f);
        }

        // The fades are not awaited, so the focus loop starts while they are still running.
        StartCoroutine(UtilityEnumerator.FadeTo(1.0f, _spriteRenderer, _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));
        for (var i = 0; i < _navigationZoneAnimators.Count; i++)
        {
            foreach (var sr in _navigationZoneAnimators[i].GetComponentsInChildren<SpriteRenderer>())
            {
                StartCoroutine(UtilityEnumerator.FadeTo(1.0f, sr, _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));
            }
        }
        while (true)
        {
            // The integer Range excludes its maximum. With 4 animators it picks 0 to 3, and the
            // same zone can come up twice in a row. With no animators the lookup below throws.
            var activatedIndex = Random.Range(0, _navigationZoneAnimators.Count);
            yield return new WaitForSeconds(1.0f);

            _navigationZoneAnimators[activatedIndex].SetBool("HasFocus", true);

            // Sorting order 1 draws the focused zone above the others at 0.
            _navigationZoneAnimators[activatedIndex].GetComponent<SpriteRenderer>().sortingOrder = 1;

            for (var i = 0; i < _navigationZoneAnimators.Count; i++)
            {
                if (activatedIndex != i)
                {
                    _navigationZoneAnimators[i].SetBool("HasFocus", false);
                    _navigationZoneAnimators[i].GetComponent<SpriteRenderer>().sortingOrder = 0;
                }
            }

            // Random.value lies in [0,1], so about 25% of rounds press the zone.
            if (Random.value > 0.75f)
            {
                yield return new WaitForSeconds(0.3f);
                _navigationZoneAnimators[activatedIndex].SetTrigger("PressEnter");

                if (_hideOthersOnSelect)
                {
                    StartCoroutine(HideAndShowOthers(activatedIndex));
                }

                // The 4 s pause covers HideAndShowOthers: 0.5 s delay, fade out, 2 s wait, then
                // fade in.
                yield return new WaitForSeconds(4.0f);
            }

            yield return null;
        }
    }

    private IEnumerator HideAndShowOthers(int activatedIndex)
    {
        yield return new WaitForSeconds(0.5f);

        for (var i = 0; i < _navigationZoneAnimators.Count; i++)
        {
            if (activatedIndex != i)
            {
                // Only each zone's own SpriteRenderer fades here, not its children as in MainLoop
                // and Stop.
                StartCoroutine(UtilityEnumerator.FadeTo(0.0f, _navigationZoneAnimators[i].GetComponent<SpriteRenderer>(), _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));
            }
        }

        yield return new WaitForSeconds(2.0f);

        for (var i = 0; i < _navigationZoneAnimators.Count; i++)
        {
            if (activatedIndex != i)
            {
                StartCoroutine(UtilityEnumerator.FadeTo(1.0f, _navigationZoneAnimators[i].GetComponent<SpriteRenderer>(), _fadeDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));
            }
        }

        yield return null;
    }
}
