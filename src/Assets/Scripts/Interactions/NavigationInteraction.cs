/*
 * Drives gaze-based selection among navigation zones. Run restarts MainLoop, which moves the
 * colliders' center z forward and fades this object's sprite and every sprite under the zone
 * animators toward alpha 1. Each frame it then gives the HasFocus flag and sortingOrder 1 to the
 * gazed zone and clears them on the rest. Space or Return fires PressEnter on the focused zone
 * and, when _hideOthersOnSelect is set, briefly fades the other zones out. Stop restores the
 * colliders, the sprite and the starting alpha captured in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

internal class NavigationInteraction : RunnableBase
{
    [SerializeField]
    private List<GazeAwareComponent> _navigationZones = new List<GazeAwareComponent>();
    [SerializeField]
    private List<Animator> _navigationZoneAnimators = new List<Animator>();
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

    private SpriteRenderer _spriteRenderer;
    private float _startAlphaValue;
    /// <summary>
    /// Captured in Start; Stop puts it back on this object's renderer.
    /// </summary>
    private Sprite _startImage;

    public override void Run()
    {
        StopAllCoroutines();
        StartCoroutine(MainLoop());
    }

    public override void Stop()
    {
        StopAllCoroutines();
        var center = _boxCollider.center;
        _boxCollider.center = new Vector3(center.x, center.y, _boxColliderZOnHide);
        foreach (var boxCollider in _boxColliders)
        {
            var centerOfCollider = boxCollider.center;
            boxCollider.center = new Vector3(centerOfCollider.x, centerOfCollider.y, _boxColliderZOnHide);
        }
        _spriteRenderer.sprite = _startImage;
        for (var i = 0; i < _navigationZoneAnimators.Count; i++)
        {
            // GetComponentsInChildren also returns a SpriteRenderer on the animator's own object,
            // so the zone and its children all fade back.
            var sr = _navigationZoneAnimators[i].GetComponentsInChildren<SpriteRenderer>();
            foreach (var s in sr)
            {
                StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, s, _fadeDuration,
                    AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));
            }
        }
        StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, _spriteRenderer, _fadeDuration,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));
    }

    private void Start()
    {
        _spriteRenderer = this.GetComponent<SpriteRenderer>();
        _startImage = _spriteRenderer.sprite;
        _startAlphaValue = _spriteRenderer.color.a;
    }

    private IEnumerator MainLoop()
    { 

        //make boxcollider movable for interaction
        var center = _boxCollider.center;
        _boxCollider.center = new Vector3(center.x, center.y, -0.1f);

        foreach (var boxCollider in _boxColliders)
        {
            var centerOfCollider = boxCollider.center;
            boxCollider.center = new Vector3(centerOfCollider.x, centerOfCollider.y, -0.2f);
        }

        StartCoroutine(UtilityEnumerator.FadeTo(1, _spriteRenderer, _fadeDuration,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));

        for (var i = 0; i < _navigationZoneAnimators.Count; i++)
        {
            var sr = _navigationZoneAnimators[i].GetComponentsInChildren<SpriteRenderer>();
            foreach (var s in sr)
            {
                StartCoroutine(UtilityEnumerator.FadeTo(1, s, _fadeDuration,
                    AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));
            }
        }

        // -1 means no zone has been focused yet; once set, it keeps the last gazed zone even after
        // gaze leaves, so a later key press still selects that zone.
        var activatedIndex = -1;

        while (true)
        {
            var someoneHasGaze = false;
            for (var i = 0; i < _navigationZones.Count; i++)
            {
                // If several zones report gaze in one frame, each gets HasFocus, and the highest
                // index ends up in activatedIndex, so the others are cleared just below.
                if (_navigationZones[i].HasGaze)
                {
                    _navigationZoneAnimators[i].SetBool("HasFocus", true);
                    _navigationZoneAnimators[i].GetComponent<SpriteRenderer>().sortingOrder = 1;
                    activatedIndex = i;
                    someoneHasGaze = true;
                }
            }

            // When no zone has gaze, the focus flags are left as they were, so the last focused
            // zone stays highlighted.
            if (someoneHasGaze)
            {
                for (var i = 0; i < _navigationZoneAnimators.Count; i++)
                {
                    if (activatedIndex != i)
                    {
                        _navigationZoneAnimators[i].SetBool("HasFocus", false);
                        _navigationZoneAnimators[i].GetComponent<SpriteRenderer>().sortingOrder = 0;
                    }
                }
            }

            if (activatedIndex != -1)
            {
                // GetKeyDown is true only on the frame the key goes down, so holding the key fires
                // PressEnter once.
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
                {
                    _navigationZoneAnimators[activatedIndex].SetTrigger("PressEnter");

                    if (_hideOthersOnSelect)
                    {
                        // Started without yield, so MainLoop keeps polling during the
                        // hide-and-show timing.
                        StartCoroutine(HideAndShowOthers(activatedIndex));
                    }
                }
            }

            yield return null;
        }
    }

    private IEnumerator HideAndShowOthers(int activatedIndex)
    {
        // Timing: the others start fading to 0 after 0.5 s, stay hidden for 2 s, then fade back to
        // 1; only each zone's own SpriteRenderer is faded here, not its children.
        yield return new WaitForSeconds(0.5f);

        for (var i = 0; i < _navigationZoneAnimators.Count; i++)
        {
            if (activatedIndex != i)
            {
                StartCoroutine(UtilityEnumerator.FadeTo(0, _navigationZoneAnimators[i].GetComponent<SpriteRenderer>(), _fadeDuration,
                    AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));
            }
        }

        yield return new WaitForSeconds(2.0f);

        for (var i = 0; i < _navigationZoneAnimators.Count; i++)
        {
            if (activatedIndex != i)
            {
                StartCoroutine(UtilityEnumerator.FadeTo(1, _navigationZoneAnimators[i].GetComponent<SpriteRenderer>(), _fadeDuration,
                    AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));
            }
        }

        yield return null;
    }

    
}
