using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The types in this class are different than the ones in the other file
/// All coroutines in the below class runs continuously until it reaches it final value.
/// Meaning that the effect is played continously and will stop all other effects which continuously changes the same parameter.
/// The coroutines are different in the way that all effects is playable at the same time without the other effects interfering with the Transform or Material.
/// </summary>
public static class UtilityEnumerator
{
    /// <summary>
    /// Move the object from it current position to the final local position value
    /// </summary>
    /// <param name="newPosition">Represents the final local position</param>
    /// <param name="obj">The GameObject</param>
    /// <param name="duration">The duration of the effect</param>
    /// <param name="animationCurve">Animation curve which evaluates the different values between and to the endvalue</param>
    public static IEnumerator MoveTo(Vector3 newPosition, GameObject obj, float duration, AnimationCurve animationCurve)
    {
        var currentPosition = obj.transform.localPosition;
        var elapsedTime = 0f;
        var done = false;

        while (!done)
        {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / duration;
            var curveValue = animationCurve.Evaluate(progress);
            obj.transform.localPosition = Vector3.Lerp(currentPosition, newPosition, curveValue);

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

    /// <summary>
    /// Scale the object from it current scale to the final value
    /// </summary>
    /// <param name="finalValue">Represents the end value</param>
    /// <param name="obj">The GameObject</param>
    /// <param name="duration">The duration of the effect</param>
    /// <param name="animationCurve">Animation curve which evaluates the different values between and to the endvalue</param>
    /// <param name="reversedAnimationCurve">Reverse the animation curve</param>
    public static IEnumerator ScaleTo(Vector3 finalValue, GameObject obj, float duration, AnimationCurve animationCurve, bool reversedAnimationCurve = false)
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
    /// Fade the material from it's current color to the color with the final alpha valaue
    /// </summary>
    /// <param name="finalAlpha">The final alpha value</param>
    /// <param name="material">The material</param>
    /// <param name="duration">The duration of the effect</param>
    /// <param name="animationCurve">Animation curve which evaluates the different values between and to the endvalue</param>
    public static IEnumerator FadeTo(float finalAlpha, Material material, float duration, AnimationCurve animationCurve)
    {
        var startAlpha = material.color.a;
        var elapsedTime = 0f;
        var done = false;

        while (!done)
        {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / duration;
            var curveValue = animationCurve.Evaluate(progress);
            var newAlpha = Mathf.Lerp(startAlpha, finalAlpha, curveValue);
            var color = material.color;
            color.a = newAlpha;
            material.color = color;

            if (elapsedTime >= duration)
            {
                done = true;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Fade the sprite from it's current color to the color with the final alpha valaue
    /// </summary>
    /// <param name="finalAlpha">The final alpha value</param>
    /// <param name="spriteRenderer">The sprite renderer</param>
    /// <param name="duration">The duration of the effect</param>
    /// <param name="animationCurve">Animation curve which evaluates the different values between and to the endvalue</param>
    public static IEnumerator FadeTo(float finalAlpha, SpriteRenderer spriteRenderer, float duration, AnimationCurve animationCurve)
    {
        var startAlpha = spriteRenderer.color.a;
        var elapsedTime = 0f;
        var done = false;

        while (!done)
        {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / duration;
            var curveValue = animationCurve.Evaluate(progress);
            var newAlpha = Mathf.Lerp(startAlpha, finalAlpha, curveValue);
            var color = spriteRenderer.color;
            color.a = newAlpha;
            spriteRenderer.color = color;

            if (elapsedTime >= duration)
            {
                done = true;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Fade the image from it's current color to the color with the final alpha valaue
    /// </summary>
    /// <param name="finalAlpha">The final alpha value</param>
    /// <param name="image">The image</param>
    /// <param name="duration">The duration of the effect</param>
    /// <param name="animationCurve">Animation curve which evaluates the different values between and to the endvalue</param>
    /// <param name="reversedAnimationCurve">Reverse the animation curve</param>
    public static IEnumerator FadeTo(float finalAlpha, Image image, float duration, AnimationCurve animationCurve, bool reversedAnimationCurve = false)
    {
        var startAlpha = image.color.a;
        var elapsedTime = 0f;
        var progress = 0f;
        var newAlpha = 0f;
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
                newAlpha = Mathf.Lerp(finalAlpha, startAlpha, curveValue);
            }
            else
            {
                newAlpha = Mathf.Lerp(startAlpha, finalAlpha, curveValue);
            }
            var color = image.color;
            color.a = newAlpha;
            image.color = color;

            if (elapsedTime >= duration)
            {
                done = true;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Fade the text mesh from it's current color to the color with the final alpha valaue
    /// </summary>
    /// <param name="finalAlpha">The final alpha value</param>
    /// <param name="textMesh">The text mesh</param>
    /// <param name="duration">The duration of the effect</param>
    /// <param name="animationCurve">Animation curve which evaluates the different values between and to the endvalue</param>
    public static IEnumerator FadeTo(float finalAlpha, TextMesh textMesh, float duration, AnimationCurve animationCurve)
    {
        var startAlpha = textMesh.color.a;
        var elapsedTime = 0f;
        var done = false;

        while (!done)
        {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / duration;
            var curveValue = animationCurve.Evaluate(progress);
            var newAlpha = Mathf.Lerp(startAlpha, finalAlpha, curveValue);
            var color = textMesh.color;
            color.a = newAlpha;
            textMesh.color = color;

            if (elapsedTime >= duration)
            {
                done = true;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Fade the text from it's current color to the color with the final alpha valaue
    /// </summary>
    /// <param name="finalAlpha">The final alpha value</param>
    /// <param name="text">The text</param>
    /// <param name="duration">The duration of the effect</param>
    /// <param name="animationCurve">Animation curve which evaluates the different values between and to the endvalue</param>
    public static IEnumerator FadeTo(float finalAlpha, Text text, float duration, AnimationCurve animationCurve)
    {
        var startAlpha = text.color.a;
        var elapsedTime = 0f;
        var done = false;

        while (!done)
        {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / duration;
            var curveValue = animationCurve.Evaluate(progress);
            var newAlpha = Mathf.Lerp(startAlpha, finalAlpha, curveValue);
            var color = text.color;
            color.a = newAlpha;
            text.color = color;

            if (elapsedTime >= duration)
            {
                done = true;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Fade the canvasgroup from it's current color to the color with the final alpha value
    /// </summary>
    /// <param name="finalAlpha">The final alpha value</param>
    /// <param name="canvasGroup">The canvasgroup</param>
    /// <param name="duration">The duration of the effect</param>
    /// <param name="animationCurve">Animation curve which evaluates the different values between and to the endvalue</param>
    public static IEnumerator FadeTo(float finalAlpha, CanvasGroup canvasGroup, float duration, AnimationCurve animationCurve)
    {
        var startAlpha = canvasGroup.alpha;
        var elapsedTime = 0f;
        var done = false;

        while (!done)
        {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / duration;
            var curveValue = animationCurve.Evaluate(progress);
            var newAlpha = Mathf.Lerp(startAlpha, finalAlpha, curveValue);
            canvasGroup.alpha = newAlpha;

            if (elapsedTime >= duration)
            {
                done = true;
            }
            yield return null;
        }
    }
}
