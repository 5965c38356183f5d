/*
 * Moves the object to _inPosition over 1.5 s on Run, and back over 1 s on Stop to the position it
 * had at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SunEnterExit : RunnableBase
{
    [SerializeField]
    private Vector3 _inPosition;
    private Vector3 _outPosition;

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
        // Taken in Start, so the return target is wherever the object sat before any Run.
        _outPosition = this.transform.localPosition;
    }
    
    private IEnumerator MainLoop()
    {
        yield return StartCoroutine(UtilityEnumerator.MoveTo(_inPosition, gameObject, 1.5f,
            AnimationCurve.EaseInOut(0, 0, 1, 1)));
    }

    private void CleanUp()
    {
        StartCoroutine(UtilityEnumerator.MoveTo(_outPosition, gameObject, 1,
            AnimationCurve.EaseInOut(0, 0, 1, 1)));
    }

    
}
