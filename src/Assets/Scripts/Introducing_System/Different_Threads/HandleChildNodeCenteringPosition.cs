/*
 * Slides this object along x to line up with the node controller, keeping its own y and z, and can
 * slide it back to where it began. Each call stops running coroutines first, so a new move
 * replaces any move in progress rather than running alongside it.
 */
using System.Collections;
using UnityEngine;

internal class HandleChildNodeCenteringPosition : AbortableRunnableBase
{
    [SerializeField] private GameObject _nodeController;
    [SerializeField] private AnimationCurve _moveAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);

    private Vector3 _startPosition;

    [SerializeField] private float _movementDuration;

    public override IEnumerator Run()
    {

        StopAllCoroutines();
        var newPosition = new Vector3(_nodeController.transform.position.x, transform.position.y, transform.position.z);
        yield return StartCoroutine(UtilityEnumerables.MoveToGlobal(newPosition, gameObject, _movementDuration, _moveAnimationCurve));
    }

    public override void Stop()
    {
        StopAllCoroutines();
        StartCoroutine(UtilityEnumerator.MoveToGlobal(_startPosition, gameObject, _movementDuration, _moveAnimationCurve));
    }

    public override void Abort()
    {
        StopAllCoroutines();
    }

    // Use this for initialization
    private void Start()
    {
        // Recorded once here, so Stop returns the object to its position at scene start.
        _startPosition = gameObject.transform.position;
    }
}
