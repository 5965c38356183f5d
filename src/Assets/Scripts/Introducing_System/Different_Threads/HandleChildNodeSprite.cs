/*
 * Swaps the sprite renderer's sprite to the activated sprite on Run and back to the sprite it had
 * at Start on Stop; each swap is immediate, made in the coroutine's first step.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Gets the sprite renderer and changes the active sprite.
/// </summary>
public class HandleChildNodeSprite : RunnableBase
{
    [SerializeField] private Sprite _activatedSprite;

    public AnimationCurve ColorCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float Duration = 1f;

    private bool _hasBeenFocused;
    private Sprite _startSprite;

    private SpriteRenderer _spriteRenderer;

    public override void Run()
    {
        _hasBeenFocused = true;
        StopAllCoroutines();
        StartCoroutine(HasGainedFocus());
    }

    public override void Stop()
    {
        // Stop before any Run returns early; Run sets the flag and Stop clears it, so paired calls
        // restore the start sprite once.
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
        _spriteRenderer.sprite = _activatedSprite;
        yield return null;
    }

    public IEnumerator HasLostFocus()
    {
        _spriteRenderer.sprite = _startSprite;
        yield return null;
    }

    // Use this for initialization
    private void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _startSprite = _spriteRenderer.sprite;
    }
}
