/*
 * Highlights a tray menu and dims it again. Run fades the arrow, every menu label and every icon
 * to full alpha over 1 s, all in parallel. Stop fades the same renderers to a fixed 0.11 alpha.
 * Start raises the labels' sorting order so the text renders in front of sprites with a lower
 * order.
 */
using System.Collections;
using UnityEngine;

public class TrayInteraction : RunnableBase
{
    [SerializeField]
    private SpriteRenderer _arrowSpriteRenderer;
    [SerializeField]
    private TextMesh[] _menuItemRenderers;
    [SerializeField]
    private SpriteRenderer[] _menuItemIconRenderers;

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
        _startAlphaValue = 0.11f;
        foreach (var textMesh in _menuItemRenderers)
        {
            // A TextMesh draws through its MeshRenderer, so the sorting order has to be set there.
            textMesh.GetComponent<MeshRenderer>().sortingOrder = 1;
        }
    }

    private IEnumerator MainLoop()
    {

        // None of these fades are awaited, so MainLoop yields once and ends while they keep
        // running.
        StartCoroutine(UtilityEnumerator.FadeTo(1, _arrowSpriteRenderer, 1,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));

        foreach (var textMesh in _menuItemRenderers)
        {
            StartCoroutine(UtilityEnumerator.FadeTo(1, textMesh, 1,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));
        }

        foreach (var sr in _menuItemIconRenderers)
        {
            StartCoroutine(UtilityEnumerator.FadeTo(1, sr, 1,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));
        }
        yield return null;
    }

    private void CleanUp()
    {
        // The dimmed level is the fixed 0.11 set in Start and is not read from the renderers, so
        // their authored alpha is not restored.
        StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, _arrowSpriteRenderer, 1,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));

        foreach (var textMesh in _menuItemRenderers)
        {
            StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, textMesh, 1,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));
        }

        foreach (var sr in _menuItemIconRenderers)
        {
            StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, sr, 1,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));
        }
    }
}
