using System.Collections;
using UnityEngine;

/// <summary>
/// The types in this class are different than the ones in the other file
/// All coroutines in the below class runs continuously until it reaches it final value.
/// Meaning that the effect is played continously and will stop all other effects which continuously changes the same parameter.
/// The coroutines are different in the way that all effects is playable at the same time without the other effects interfering with the Transform or Material.
/// </summary>
public static class UtilityEnumerables
{
    /// <summary>
    /// Scale the object from it current scale to the final value
    /// </summary>
    /// <param name="finalValue">Represents the end value</param>
    /// <param name="obj">The GameObject</param>
    /// <param name="duration">The duration of the effect</param>
    /// <param name="animationCurve">Animation curve which evaluates the different values between and to the endvalue</param>
    /// <param name="reversedAnimationCurve">Reverse the animation curve</param>
    public static IEnumerator ScaleTo(Vector3  finalValue, GameObject obj, float duration, AnimationCurve animationCurve, bool reversedAnimationCurve = false)
    {
        var startScale = obj.transform.localScale;
        var progress = 0f;
        var elapsedTime = 0f;
        var done = false;
        
        while (!done)
        {
            elapsedTime += Time.deltaTime;
            if (reversedAnimationCurve)
            {
                progress = 1 - elapsedTime / duration;
            }
            else
            {
                progress = elapsedTime / duration;
            }
            var curveValue = animationCurve.Evaluate(progress);
            if (reversedAnimationCurve)
            {
                obj.transform.localScale = Vector3.Lerp(finalValue, startScale, curveValue);
            }
            else
            {
                obj.transform.localScale = Vector3.Lerp(startScale, finalValue, curveValue);
            }

            if (elapsedTime >= duration)
            {
                done = true;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Move the object from it current position to the final world position value
    /// </summary>
    /// <param name="newPosition">Represents the final world position</param>
    /// <param name="obj">The GameObject</param>
    /// <param name="duration">The duration of the effect</param>
    /// <param name="animationCurve">Animation curve which evaluates the different values between and to the endvalue</param>
    public static IEnumerator MoveToGlobal(Vector3 newPosition, GameObject obj, float duration, AnimationCurve animationCurve)
    {
        var currentPosition = obj.transform.position;
        var elapsedTime = 0f;
        var done = false;

        while (!done)
        {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / duration;
            var curveValue = animationCurve.Evaluate(progress);
            obj.transform.position = Vector3.Lerp(currentPosition, newPosition, curveValue);

            if (elapsedTime >= duration)
            {
                done = true;
            }
            yield return null;
        }
    }
}
