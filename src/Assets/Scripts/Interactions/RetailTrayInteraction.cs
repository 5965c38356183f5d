/*
 * Fades a set of sprites in one after another and back out on Stop. After a one-second delay,
 * MainLoop fades each renderer toward alpha 1 over 0.5 s and waits for each before the next.
 * CleanUp fades them all at once over 1 s to the starting alpha.
 */
using System.Collections;
using UnityEngine;

public class RetailTrayInteraction : RunnableBase
{
    [SerializeField]
    private SpriteRenderer[] _gameSpriteRenderers;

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
        // Only the first renderer's alpha is read and reused for all of them, so the array must
        // not be empty.
        _startAlphaValue = _gameSpriteRenderers[0].color.a;
    }

    private IEnumerator MainLoop()
    {
        yield return new WaitForSeconds(1);

        foreach (var sr in _gameSpriteRenderers)
        {
            yield return StartCoroutine(UtilityEnumerator.FadeTo(1, sr, 0.5f,
                AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));
        }
    }

    private void CleanUp()
    {
        foreach (var sr in _gameSpriteRenderers)
        {
            StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, sr, 1,
                AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));
        }
    }
}
