/*
 * Shows the circle and starts spinning it when the configured node controller gains gaze focus,
 * and hides it and stops the spin when another object takes focus. The spin runs until
 * StopAllCoroutines, which each focus change calls before starting its transition, so at most one
 * Rotate loop runs at a time.
 */
using System.Collections;
using UnityEngine;

public class HandleNodeOuterCircle : MonoBehaviour
{
    [SerializeField]
    private GameObject _nodeController;

    [SerializeField]
    private GameObject _circle;

    public AnimationCurve LocalScale = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float Duration = 1;

    [SerializeField]
    private float _rotationSpeed = 10f;
    private bool _hasBeenFocused;

    public IEnumerator HasGainedFocus()
    {
        _circle.SetActive(true);
        StartCoroutine(Rotate());

        yield return null;
    }

    public IEnumerator HasLostFocus()
    {
        _circle.SetActive(false);
        StopAllCoroutines();

        yield return null;
    }

    void Start()
    {
        HandleReportedGaze.FocusedObject += HandleReportedGazeOnFocusedObject;
    }

    void OnDestroy()
    {
        HandleReportedGaze.FocusedObject -= HandleReportedGazeOnFocusedObject;
    }

    private void HandleReportedGazeOnFocusedObject(object sender, FocusableObjectEventArgs focusableObjectEventArgs)
    {
        bool isGazedObject = focusableObjectEventArgs.Object.gameObject.Equals(_nodeController);
        if (isGazedObject)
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
        StartCoroutine(HasGainedFocus());
    }

    private void HandleNotFocused()
    {
        if (!_hasBeenFocused) { return; }

        _hasBeenFocused = false;

        StopAllCoroutines();
        StartCoroutine(HasLostFocus());
    }

    private IEnumerator Rotate()
    {
        while (true)
        {
            // Turns about Vector3.forward, opposite to the inner circle's Vector3.back; at the
            // default speed of 10 the circle turns 10 degrees per second regardless of frame rate.
            _circle.transform.Rotate(Vector3.forward, _rotationSpeed * Time.deltaTime);
            yield return null;
        }
    }
}
