/*
 * Animates a node's description panel of two images and three texts. While the parent node holds
 * gaze focus, the pieces appear one after another, and when focus moves elsewhere they shrink away
 * in reverse. Start saves each piece's scale as its shown size and collapses every piece to zero.
 * Each focus event stops all coroutines on this component, nested scale coroutines included, then
 * starts the show sequence or, once after a focus, the hide sequence.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Central class for animating the information on the node on focus.
/// </summary>
public class HandleShowingAnimatedDescription : MonoBehaviour
{
    public GameObject ImageObj1;
    public GameObject ImageObj2;
    public GameObject Text1;
    public GameObject Text2;
    public GameObject Text3;
    private bool _hasBeenFocused;
    private Vector3 _image1StartScale;
    private Vector3 _image2StartScale;
    private Vector3 _textStartScale1;
    private Vector3 _textStartScale2;
    private Vector3 _textStartScale3;
    public AnimationCurve ScaleUpAndDown = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public AnimationCurve Rotation = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float ScaleUpDuration = 1.0f;
    public float ScaleDownDuration = 1.0f;


    private void Start()
    {
        _image1StartScale = ImageObj1.transform.localScale;
        _image2StartScale = ImageObj2.transform.localScale;
        _textStartScale1 = Text1.transform.localScale;
        _textStartScale2 = Text2.transform.localScale;
        _textStartScale3 = Text3.transform.localScale;

        // Pieces begin hidden at zero scale; the saved scales are the only record of their shown
        // size.
        ImageObj1.transform.localScale = Vector3.zero;
        ImageObj2.transform.localScale = Vector3.zero;
        Text1.transform.localScale = Vector3.zero;
        Text2.transform.localScale = Vector3.zero;
        Text3.transform.localScale = Vector3.zero;

        HandleReportedGaze.FocusedObject += HandleReportedGazeOnFocusedObject;
    }

    private void OnDestroy()
    {
        HandleReportedGaze.FocusedObject -= HandleReportedGazeOnFocusedObject;
    }

    /// <summary>
    /// Requires a parent transform, since the focused object is compared with the parent rather
    /// than with this component's own object.
    /// </summary>
    private void HandleReportedGazeOnFocusedObject(object sender, FocusableObjectEventArgs focusableObjectEventArgs)
    {
        // If gameobject is parented to node
        var sameObject = focusableObjectEventArgs.Object.gameObject.Equals(gameObject.transform.parent.gameObject);
        if (sameObject)
        {
            HandleFocused();
        }
        else
        {
            HandleNotFocused();
        }
    }

    private void HandleFocused()
    {
        _hasBeenFocused = true;
        StopAllCoroutines();
        StartCoroutine(StartAnimationLoop());
    }

    private void HandleNotFocused()
    {
        if (!_hasBeenFocused)
        {
            return;
        }
        _hasBeenFocused = false;
        StopAllCoroutines();
        StartCoroutine(FinishAnimationLoop());
    }

    private IEnumerator StartAnimationLoop()
    {
        // Send each off in different coroutine without yielding
        StartCoroutine(ScaleDown(Text3));
        StartCoroutine(ScaleDown(Text2));
        StartCoroutine(ScaleDown(Text1));
        StartCoroutine(ScaleDown(ImageObj1));
        StartCoroutine(ScaleDown(ImageObj2));

        // Wait for longest running coroutine
        yield return new WaitForSeconds(ScaleDownDuration);

        // Do the rest after yield
        yield return StartCoroutine(ScaleUp(ImageObj1, _image1StartScale));
        // Each yield waits for the previous piece to finish, so the texts appear one at a time.
        // With default durations of 1 s, the sequence takes about 1 + 5 + 1 = 7 seconds from the
        // start.
        yield return StartCoroutine(ScaleUp(Text1, _textStartScale1));
        yield return StartCoroutine(ScaleUp(Text2, _textStartScale2));
        yield return StartCoroutine(ScaleUp(Text3, _textStartScale3));
        // ImageObj1 is shrunk before ImageObj2 grows, so the second image replaces the first
        // rather than appearing beside it.
        yield return StartCoroutine(ScaleDown(ImageObj1));
        yield return StartCoroutine(ScaleUp(ImageObj2, _image2StartScale));
    }

    /// <summary>
    /// Scales obj from its current size to the given saved size over ScaleUpDuration; the parameter
    /// is the size recorded in Start, not the size when this coroutine begins.
    /// </summary>
    private IEnumerator ScaleUp(GameObject obj, Vector3 startScale)
    {
        var currentScale = obj.transform.localScale;
        var elapsedTime = 0f;
        var done = false;

        while (!done)
        {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / ScaleUpDuration;
            var curveValue = ScaleUpAndDown.Evaluate(progress);
            obj.transform.localScale = Vector3.Lerp(currentScale, startScale, curveValue);

            if (elapsedTime >= ScaleUpDuration)
            {
                done = true;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Always runs the full ScaleDownDuration, even when obj is already at zero.
    /// </summary>
    private IEnumerator ScaleDown(GameObject obj)
    {
        var currentScale = obj.transform.localScale;
        var elapsedTime = 0f;
        var done = false;

        while (!done)
        {
            elapsedTime += Time.deltaTime;
            var progress = elapsedTime / ScaleDownDuration;
            var curveValue = ScaleUpAndDown.Evaluate(progress);
            obj.transform.localScale = Vector3.Lerp(currentScale, Vector3.zero, curveValue);

            if (elapsedTime >= ScaleDownDuration)
            {
                done = true;
            }
            yield return null;
        }
    }

    private IEnumerator FinishAnimationLoop()
    {
        // Hides the texts from last to first, then ImageObj2 and ImageObj1, one after another;
        // with the default duration this takes about 5 seconds.
        yield return StartCoroutine(ScaleDown(Text3));
        yield return StartCoroutine(ScaleDown(Text2));
        yield return StartCoroutine(ScaleDown(Text1));
        yield return StartCoroutine(ScaleDown(ImageObj2));
        yield return StartCoroutine(ScaleDown(ImageObj1));
    }
}
