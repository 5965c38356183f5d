/*
 * Exponentially smooths 2D gaze points; Restart seeds the state, and each added point updates
 * Current and LastUpdated.
 */
using UnityEngine;

public class ExponentialSmoothingFilter
{
    private float _alpha;
    private Vector2 _previousFiltered = Vector2.zero;
    private Vector2 _previousUnfiltered = Vector2.zero;

    public ExponentialSmoothingFilter(float alpha)
    {
        _alpha = alpha;
    }

    public Vector2 Current
    {
        get;
        private set;
    }

    public double LastUpdated
    {
        get;
        private set;
    }

    public void Restart(Vector2 seed)
    {
        Current = _previousFiltered = _previousUnfiltered = seed;
    }

    public void AddUnfilteredGazePoint(double timestamp, Vector2 gazePoint)
    {
        _previousFiltered = Current;
        // Current uses the raw point stored by the previous call, not gazePoint, which is only
        // stored below; e.g. alpha 0.3, previous raw (10,0) and Current (0,0) give (3,0).
        Current = _alpha * _previousUnfiltered + (1 - _alpha) * _previousFiltered;

        LastUpdated = timestamp;

        _previousUnfiltered = gazePoint;
    }
}
