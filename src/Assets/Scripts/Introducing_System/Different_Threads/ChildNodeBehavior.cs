/*
 * Drives one child node that sits shrunk at a controller object and springs out to its own place
 * while that controller has gaze focus. Start records the placed position and scale, collapses the
 * node onto the controller and starts MainLoop. MainLoop waits for the controller to be focused,
 * then BaseNodeActivated moves and scales the node out and listens for gaze on the node itself.
 * While the node is gazed at, it runs its runnables in a timed sequence and stops them when gaze
 * leaves. When the controller loses focus, everything is stopped and the node returns; two gaze
 * events feed the flags _isFocused and _hasGaze that all loops poll.
 */
using System.Collections;
using UnityEngine;

public class ChildNodeBehavior : MonoBehaviour
{
    [SerializeField] private GameObject _nodeController;
    [SerializeField] private AnimationCurve _movementAnimationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    [SerializeField] private AnimationCurve _scaleAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
    [SerializeField] private float _movementDuration;
    [SerializeField] private float _showTextDelay;
    [SerializeField] private AbortableRunnableBase _nodeColor;
    /// <summary>
    /// _headlineTextColor is the only runnable checked for null; the others are used
    /// unconditionally and must be assigned.
    /// </summary>
    [SerializeField] private RunnableBase _nodeSprite;
    [SerializeField] private RunnableBase _headlineTextColor;
    [SerializeField] private RunnableBase _labelTextColor;
    [SerializeField] private RunnableBase _actionLabelTextColor;
    [SerializeField] private RunnableBase _interaction;
    [SerializeField] private RunnableBase _audioSource;
    private Vector3 _startPosition;
    private Vector3 _startScale;
    private bool _hasGaze;
    private bool _isFocused;

    public RunnableBase Interaction
    {
        get { return _interaction; }
        set { _interaction = value; }
    }

    // Use this for initialization
    private void Start()
    {
        // The scene placement is saved before collapsing because it is the target the node later
        // moves back out to.
        _startPosition = transform.position;
        _startScale = transform.localScale;
        transform.position = _nodeController.transform.position;
        transform.localScale = Vector3.one * 0.01f;
        HandleReportedGaze.FocusedObject += HandleReportedGazeOnFocusedObject;
        StartCoroutine(MainLoop());
    }

    private void OnDestroy()
    {
        HandleReportedGaze.FocusedObject -= HandleReportedGazeOnFocusedObject;
        // Removing the child-node handler here covers destruction while the node is still in its
        // activated phase.
        HandleReportedGaze.OnFocusedChildNode -= HandleReportedGazeOnOnFocusedChildNode;
    }


    private void HandleReportedGazeOnOnFocusedChildNode(object sender, FocusableNodeEventArgs focusableNodeEventArgs)
    {
        _hasGaze = focusableNodeEventArgs.Object.Equals(gameObject);
    }

    private void HandleReportedGazeOnFocusedObject(object sender, FocusableObjectEventArgs focusableObjectEventArgs)
    {
        // True only while the most recently focused object is the controller. Focus on any other
        // object clears it, which ends the activated phase.
        _isFocused = focusableObjectEventArgs.Object.gameObject.Equals(_nodeController);
    }

    private IEnumerator MainLoop()
    {
        while (true)
        {
            while (!_isFocused)
            {
                yield return null;
            }
            yield return BaseNodeActivated();
            // Stops every runnable before shrinking, so nothing keeps playing while the node
            // collapses.
            Reset();

            // Move back to the node controller (center of universe)
            StartCoroutine(UtilityEnumerables.ScaleTo(Vector3.one * 0.01f, gameObject, _movementDuration, _scaleAnimationCurve, false));
            // The scale coroutine runs alongside and is not awaited; only the move is. Both use
            // _movementDuration, so they finish together.
            yield return StartCoroutine(
                UtilityEnumerables.MoveToGlobal(_nodeController.transform.position, gameObject, _movementDuration, _movementAnimationCurve));
        }
    }

    private IEnumerator BaseNodeActivated()
    {
        // Move back to the original position
        StartCoroutine(UtilityEnumerables.ScaleTo(_startScale, gameObject, _movementDuration, _scaleAnimationCurve, false));
        // Same pattern outward: scaling is started in parallel and only the move is awaited.
        yield return
            StartCoroutine(UtilityEnumerables.MoveToGlobal(_startPosition, gameObject, _movementDuration, _movementAnimationCurve));

        // Node-level gaze is listened to only while the node is out. Afterwards _hasGaze is forced
        // to false, because the unsubscribed handler can no longer clear it before the next
        // activation.
        HandleReportedGaze.OnFocusedChildNode += HandleReportedGazeOnOnFocusedChildNode;
        yield return StartCoroutine(ActivatedLoop());
        HandleReportedGaze.OnFocusedChildNode -= HandleReportedGazeOnOnFocusedChildNode;

        _hasGaze = false;
    }

    private IEnumerator ActivatedLoop()
    {
        // Each pass waits for gaze on this node, runs the content, waits until gaze moves away,
        // then stops the content. Losing controller focus during any wait exits without stopping
        // anything, which leaves that to Reset in MainLoop.
        while (_isFocused)
        {
            while (!_hasGaze)
            {
                if (!_isFocused)
                {
                    yield break;
                }
                yield return null;
            }
            yield return StartCoroutine(ActivateNodeRunnables());
            while (_hasGaze)
            {
                if (!_isFocused)
                {
                    yield break;
                }
                yield return null;
            }
            DeactivateAllContent();
        }
    }

    private IEnumerator ActivateNodeRunnables()
    {
        ActivateContent();

        // If gaze or focus is lost during a wait, the wait ends early but the text runnables below
        // still run. ActivatedLoop or Reset then stops them.
        yield return StartCoroutine(WaitForSecondsWhileFocusedAndHasGaze(_showTextDelay));
        if (_headlineTextColor != null)
        {
            _headlineTextColor.Run();
        }
        _labelTextColor.Run();

        yield return WaitForSecondsWhileFocusedAndHasGaze(_showTextDelay);
        _actionLabelTextColor.Run();
    }

    private IEnumerator WaitForSecondsWhileFocusedAndHasGaze(float duration)
    {
        float elapsedTime = 0;
        float progress = 0;
        // Adds frame time toward duration. A zero duration makes progress infinite after the first
        // frame, so the wait lasts one frame.
        while (progress < 1)
        {
            if (!_hasGaze || !_isFocused)
            {
                yield break;
            }
            elapsedTime += Time.deltaTime;
            progress = elapsedTime / duration;
            yield return null;
        }
    }

    private void Reset()
    {
        _nodeSprite.Stop();
        _audioSource.Stop();
        if (_headlineTextColor != null)
        {
            _headlineTextColor.Stop();
        }
        _labelTextColor.Stop();
        _actionLabelTextColor.Stop();
        _interaction.Stop();
        _nodeColor.Stop();
    }

    private void DeactivateAllContent()
    {
        _nodeSprite.Stop();
        _audioSource.Stop();
        if (_headlineTextColor != null)
        {
            _headlineTextColor.Stop();
        }
        _labelTextColor.Stop();
        _actionLabelTextColor.Stop();
        _interaction.Stop();
        _nodeColor.Stop();
    }

    private void ActivateContent()
    {
        _nodeSprite.Run();
        // Unlike the other runnables, _nodeColor.Run returns an enumerator that has to be driven
        // as a coroutine.
        StartCoroutine(_nodeColor.Run());
        _audioSource.Run();
        _interaction.Run();
    }
}
