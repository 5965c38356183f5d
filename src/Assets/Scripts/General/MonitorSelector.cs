using System;
using UnityEngine;

/// <summary>
/// Tells, once every Awake and Start has run, whether the eye-tracked screen is the main display,
/// so that the resolution may be set on it.
/// </summary>
public class MonitorSelector : MonoBehaviour
{
    public static event EventHandler<OnCorrectScreenBoundsEventArgs> OnHasSetCorrectScreenBounds;

    private void Update()
    {
        var resolution = Screen.currentResolution;
        var mainDisplay = new Rect(0, 0, resolution.width, resolution.height);
        var canUseSetResolution = EyeXHost.GetInstance().ScreenBounds.Equals(mainDisplay);

        if (OnHasSetCorrectScreenBounds != null)
        {
            OnHasSetCorrectScreenBounds(this, new OnCorrectScreenBoundsEventArgs { CanUseSetResolution = canUseSetResolution });
        }
        this.enabled = false;
    }

    /// <summary> Deleted all subscribers to avoid memory leak.</summary>
    private void OnDestroy()
    {
        OnHasSetCorrectScreenBounds = null;
    }
}

public class OnCorrectScreenBoundsEventArgs : EventArgs
{
    public bool CanUseSetResolution;
}
