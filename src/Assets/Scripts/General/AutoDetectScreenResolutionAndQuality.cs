/*
 * Picks a screen height and quality level from a fixed table of steps by moving down the table
 * until the measured frame time is low enough, then raises a static event. It waits for
 * MonitorSelector to report screen bounds and maps the current screen height and quality level to
 * a starting index in _qualitySteps. It then runs a coroutine that, every 15 frames, takes the
 * median frame time and either stops or steps one entry down the table through SetQualityStep.
 * Detection ends by raising OnDetectionIsDone. That event is also raised at once when the event
 * args say SetResolution cannot be used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Finds the sufficient quality level according to the preferred framerate and sets the graphic and resolution settings.
/// Attention, this should not modify the ultimate graphics preferences.
/// </summary>
public class AutoDetectScreenResolutionAndQuality : MonoBehaviour
{
    /// <summary>
    /// Last frame time in milliseconds and its reciprocal in frames per second, overwritten every
    /// frame by the detection coroutine.
    /// </summary>
    private float _frameRateMs;
    private float _fps;

    /// <summary>
    /// Quality step for dynamic graphics settings.
    /// </summary>
    private struct QualityStep
    {
        public int HeightResolution;
        public int QualityLevel;

        public QualityStep(int heightResolution, int qualityLevel)
        {
            HeightResolution = heightResolution;
            QualityLevel = qualityLevel;
        }
    }

    /// <summary>
    /// Ordered by ascending height, with index 0 as the lowest step; the start-index search and the
    /// downward stepping both rely on this order.
    /// </summary>
    private QualityStep[] _qualitySteps = {
            new QualityStep(720, 5),
            new QualityStep(1080, 5),
            new QualityStep(1200, 5)
        };

    private int _currentQualityStepIndex;


    public static event EventHandler<EventArgs> OnDetectionIsDone;

    void Awake()
    {
        MonitorSelector.OnHasSetCorrectScreenBounds += this.MonitorSelectorOnOnHasSetCorrectScreenBounds;
    }

    private void MonitorSelectorOnOnHasSetCorrectScreenBounds(object sender, OnCorrectScreenBoundsEventArgs eventArgs)
    {
        // When SetResolution is not allowed, detection finishes without changing anything. The
        // handler stays subscribed in this branch and runs again on the next bounds event.
        if (!eventArgs.CanUseSetResolution)
        {
            if (OnDetectionIsDone != null)
            {
                OnDetectionIsDone(this, new EventArgs());
            }
            return;
        }
        MonitorSelector.OnHasSetCorrectScreenBounds -= this.MonitorSelectorOnOnHasSetCorrectScreenBounds;
        int currentHeightResolution = Screen.currentResolution.height;
        int qualityLevel = QualitySettings.GetQualityLevel();

        int arrayLength = _qualitySteps.Count();
        int lastIndex = arrayLength - 1;
        // Determine initial resolution
        for (int i = lastIndex; i >= 0; i--)
        {
            // Scans from the highest step down. A height above a step's height yields the index
            // one above it, which can be one past the end; the coroutine decrements before using
            // an index, so 1440 gives 3 and then applies step 2 (1200). An exact match keeps that
            // step if the quality level matches, else one below it: 1080 at quality 5 starts at 1,
            // at any other quality at 0. A height below every step never breaks, so the index
            // keeps its previous value, 0 on first run.
            if (currentHeightResolution > _qualitySteps[i].HeightResolution)
            {
                _currentQualityStepIndex = i + 1;
                break;
            }
            if (currentHeightResolution == _qualitySteps[i].HeightResolution)
            {
                if (qualityLevel == _qualitySteps[i].QualityLevel)
                {
                    _currentQualityStepIndex = i;
                }
                else
                {
                    _currentQualityStepIndex = i - 1;
                }
                break;
            }
        }
        StartCoroutine(DecideGraphicsSettings(_currentQualityStepIndex));
    }

    private IEnumerator DecideGraphicsSettings(int currentQualityStepIndex)
    {
        int frameCounter = 0;
        List<float> frameRates = new List<float>();
        float startTime = Time.timeSinceLevelLoad;

        while (true)
        {
            // Each frame adds one sample, and the list is cleared after every batch of 15, so each
            // decision uses only the latest 15 frames.
            frameCounter++;
            _frameRateMs = Time.deltaTime * 1000;
            frameRates.Add(_frameRateMs);
            _fps = 1.0f / Time.deltaTime;

            if (frameCounter >= 15)
            {
                frameCounter = 0;
                // With 15 sorted samples, Count / 2 is 7, the middle value.
                float medianFrameRate = frameRates.OrderBy(measuredValue => measuredValue).ToList()[frameRates.Count / 2];
                Debug.Log("Median value: " + medianFrameRate);
                frameRates.Clear();

                // The median is a frame time in milliseconds, so this passes when the middle frame
                // took under 20 ms. The current step is kept; on the first batch no step has been
                // applied yet.
                if (medianFrameRate < 20)
                {
                    Debug.Log("Final quality level: " + currentQualityStepIndex);
                    Debug.Log("Auto detect took: " + (Time.timeSinceLevelLoad - startTime) + " seconds.");
                    if (OnDetectionIsDone != null)
                    {
                        Debug.Log("OnDetectionIsDone.Invoke");
                        OnDetectionIsDone(this, new EventArgs());
                    }
                        break;
                }

                // Otherwise the coroutine moves one entry down the table. Falling below 0 ends
                // detection with the last applied step still in effect.
                if (--currentQualityStepIndex < 0)
                {
                    Debug.Log("Did not reach preferred framerate. Final quality level: " + currentQualityStepIndex);
                    Debug.Log("Auto detect took: " + (Time.timeSinceLevelLoad - startTime) + " seconds.");
                    if (OnDetectionIsDone != null)
                    {
                        Debug.Log("OnDetectionIsDone.Invoke");
                        OnDetectionIsDone(this, new EventArgs());
                    }
                         break;
                }
                SetQualityStep(currentQualityStepIndex);
            }

            yield return null;
        }

    }

    private void SetQualityStep(int qualityStepIndex)
    {

        print("Before -> Resolution: " + Screen.currentResolution.height + " QualityLevel: " + QualitySettings.GetQualityLevel());

        // The new width keeps the current aspect ratio as newHeight / (height / width), then is
        // truncated by the int cast. Example: from 1920x1080 to step 720 gives 720 / 0.5625 =
        // 1280.
        float currentHeightResolution = Screen.currentResolution.height;
        float currentWidthResolution = Screen.currentResolution.width;

        // new height resolution
        float newHeightResolution = _qualitySteps[qualityStepIndex].HeightResolution;
        // calculate new resolution depending on aspect ratio
        float newWidthResolution = newHeightResolution / (currentHeightResolution / currentWidthResolution);

        Screen.SetResolution((int)newWidthResolution, (int)newHeightResolution, true);
        QualitySettings.SetQualityLevel(_qualitySteps[qualityStepIndex].QualityLevel, true);

        print(string.Format("New resolution: Height: {0}, Width: {1} and new quality level: {2}",
            newHeightResolution,
            newWidthResolution,
            QualitySettings.GetQualityLevel()));
    }

    /// <summary> Deleted all subscribers to avoid memory leak.</summary>
    private void OnDestroy()
    {
        // The event is static, so assigning null drops the handlers added anywhere, not only those
        // tied to this instance.
        OnDetectionIsDone = null;
    }
}
