// Stand-in for the Tobii EyeX SDK's host and data streams (not the SDK, no device): the host plays the eye
// tracker and sets what the device reports: the last fixation (NaN while there is none), the eye-tracked
// screen's bounds (null while unknown) and whether the user is present.
using Tobii.EyeX.Framework;
using UnityEngine;

public class EyeXHost
{
    private static EyeXHost _instance;
    private readonly EyeXDataProvider<EyeXFixationPoint> _fixationDataProvider = new EyeXDataProvider<EyeXFixationPoint>
    {
        Last = new EyeXFixationPoint(new Vector2(float.NaN, float.NaN))
    };

    /// <summary>The bounds of the eye-tracked screen in desktop pixels, null while unknown.</summary>
    public Rect? ScreenBounds { get; set; }

    public bool IsUserPresent { get; set; } = true;

    public static EyeXHost GetInstance()
    {
        return _instance ?? (_instance = new EyeXHost());
    }

    public EyeXDataProvider<EyeXFixationPoint> GetFixationDataProvider(FixationDataMode mode)
    {
        return _fixationDataProvider;
    }

    internal static void Reset()
    {
        _instance = null;
    }
}

namespace Tobii.EyeX.Framework
{
    public enum FixationDataMode
    {
        Sensitive
    }

    public interface IEyeXDataProvider<T>
    {
        T Last { get; }

        void Start();

        void Stop();
    }

    /// <summary>A stream whose last value the host sets; it tells whether it has been started.</summary>
    public class EyeXDataProvider<T> : IEyeXDataProvider<T>
    {
        public T Last { get; set; }

        public bool IsStarted { get; private set; }

        public void Start()
        {
            IsStarted = true;
        }

        public void Stop()
        {
            IsStarted = false;
        }
    }

    public struct EyeXFixationPoint
    {
        public EyeXFixationPoint(Vector2 screen)
        {
            GazePoint = new EyeXGazePoint { Screen = screen };
        }

        public EyeXGazePoint GazePoint { get; private set; }
    }

    public struct EyeXGazePoint
    {
        public Vector2 Screen { get; set; }
    }
}
