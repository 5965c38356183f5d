/*
 * Routes gaze reports to listeners through static events, and ignores every report until a screen
 * transition has finished or the serialized flag says not to wait. Base-node reports are raised at
 * once, while child-node reports are buffered during the frame. Only the first buffered child node
 * is raised in LateUpdate, after the frame's other updates have reported.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


//Central class for updating a gazed object

public class HandleReportedGaze : MonoBehaviour
{

    [SerializeField] 
    private bool __ignoreTransition = true;
    private static bool _transitionDone;

    public static event EventHandler<FocusableObjectEventArgs> FocusedObject;
    public static event EventHandler<FocusableNodeEventArgs> OnFocusedChildNode;
    private static List<GameObject> _gazedChildNodesDuringFrame = new List<GameObject>();

    public static void ReportGaze(ReportGazeOnBaseNode gazedObject)
    {
        if (!_transitionDone)
        {
            return;
        }
        if (FocusedObject != null)
        {
            FocusedObject(null, new FocusableObjectEventArgs(gazedObject));
        }
    }

    public static void ReportGazeOnChildNode(GameObject gazedObject)
    {
        if (!_transitionDone)
        {
            return;
        }
        _gazedChildNodesDuringFrame.Add(gazedObject);
    }

    private void Awake()
    {
        TransitionScreenBehavior.OnTransitionDone += TransitionScreenBehaviorOnOnTransitionDone;
        // With the flag left true, gaze is accepted from the first frame without waiting for the
        // transition event.
        _transitionDone = __ignoreTransition;
    }

    private void TransitionScreenBehaviorOnOnTransitionDone(object sender, EventArgs eventArgs)
    {
        _transitionDone = true;
    }

    private void LateUpdate()
    {
        if (OnFocusedChildNode != null && _gazedChildNodesDuringFrame.Count > 0)
        {
            // Only the earliest report of the frame is sent; for example, child nodes A then B
            // reported in one frame give an event for A alone.
            OnFocusedChildNode(null, new FocusableNodeEventArgs(_gazedChildNodesDuringFrame[0]));
            _gazedChildNodesDuringFrame.Clear();
        }
    }

    private void OnDestroy()
    {
        // The events are static and outlive this component, so clearing them here drops every
        // handler, including ones added by other objects.
        FocusedObject = null;
        OnFocusedChildNode = null;
    }
}

// Focusable node event argument
public class FocusableObjectEventArgs : EventArgs
{
    public ReportGazeOnBaseNode Object;
    public FocusableObjectEventArgs(ReportGazeOnBaseNode obj)
    {
        Object = obj;
    }
}

// Focusable child node event argument
public class FocusableNodeEventArgs : EventArgs
{
    public GameObject Object;
    public FocusableNodeEventArgs(GameObject obj)
    {
        Object = obj;
    }
}
