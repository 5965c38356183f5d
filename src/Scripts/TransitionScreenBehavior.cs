using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the transition screen out at start, then tells that the transition is done.
/// </summary>
public class TransitionScreenBehavior : MonoBehaviour
{
    [SerializeField]
    private float _fadeDuration = 1.0f;

    public static event EventHandler OnTransitionDone;

    private void Start()
    {
        StartCoroutine(FadeOut());
    }

    private IEnumerator FadeOut()
    {
        yield return StartCoroutine(UtilityEnumerator.FadeTo(0, GetComponent<CanvasGroup>(), _fadeDuration,
            AnimationCurve.EaseInOut(0, 0, 1, 1)));

        if (OnTransitionDone != null)
        {
            OnTransitionDone(this, EventArgs.Empty);
        }
    }

    /// <summary> Deleted all subscribers to avoid memory leak.</summary>
    private void OnDestroy()
    {
        OnTransitionDone = null;
    }
}
