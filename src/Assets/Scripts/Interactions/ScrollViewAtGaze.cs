/*
 * While the object has gaze, mouse-wheel input moves its ScrollRect's vertical scrollbar, each
 * frame until Stop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GazeAwareComponent))]
public class ScrollViewAtGaze : RunnableBase
{
    private ScrollRect _scrollComponent;
    private GazeAwareComponent _gazeComponent;

    public override void Run()
    {
        StartCoroutine(MainLoop());
    }

    public override void Stop()
    {
        StopAllCoroutines();
    }

    private void Start()
    {
        _scrollComponent = this.GetComponent<ScrollRect>();
        _gazeComponent = this.GetComponent<GazeAwareComponent>();
    }

    private IEnumerator MainLoop()
    {
        while (true)
        {
            if (_gazeComponent.HasGaze)
            {
                // The wheel axis is divided by 5; for example, a reading of 0.1 moves the
                // scrollbar value by 0.02.
                _scrollComponent.verticalScrollbar.value += Input.GetAxis("Mouse ScrollWheel")/5;
            }

            yield return null;
        }
    }
}
