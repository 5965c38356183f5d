/*
 * Runs a gaze-and-press targeting game over a set of asteroid objects. Run restarts MainLoop,
 * which reactivates every asteroid, moves the listed box colliders' center z to -0.2 and fades the
 * canvas group toward alpha 1. It then loops: wait until some active asteroid reports HasGaze, put
 * the crosshair on it, and hold there until gaze stays away for _gazeLeaveDuration or Space
 * destroys it. Stop halts all coroutines, and CleanUp reverses the collider shift, hides the
 * crosshair and fades the canvas back. Start must run before Run, since MainLoop and CleanUp use
 * the canvas group and start alpha it caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

internal class NaturalTargetingInteraction : RunnableBase
{
    [SerializeField]
    private float _gazeLeaveDuration;
    [SerializeField]
    private GameObject _crosshair;
    [SerializeField]
    private GameObject _canvas;
    [SerializeField]
    private GameObject _particles;
    [SerializeField]
    private float _fadeDuration;
    [SerializeField]
    private List<GameObject> _asteroids = new List<GameObject>();
    [SerializeField]
    private List<BoxCollider> _boxColliders;
    [SerializeField]
    private float _boxColliderZOnHide;

    private CanvasGroup _canvasGroup;
    /// <summary>
    /// Read in Start, before any Run, so CleanUp fades back to the scene's initial alpha rather
    /// than to 1.
    /// </summary>
    private float _startAlphaValue;
    private AudioSource _audioSource;

    public override void Run()
    {
        // Stopping first keeps a repeated Run from leaving an older MainLoop polling alongside the
        // new one.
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
        _canvasGroup = _canvas.GetComponent<CanvasGroup>();
        _audioSource = this.GetComponent<AudioSource>();
        _startAlphaValue = _canvasGroup.alpha;
    }

    private IEnumerator MainLoop()
    {
        var crosshairRect = _crosshair.GetComponent<RectTransform>();

        //Enable all asteroids
        EnableAllAsteroids();

        //Make boxcollider movable for interaction
        foreach (var boxCollider in _boxColliders)
        {
            var centerOfCollider = boxCollider.center;
            boxCollider.center = new Vector3(centerOfCollider.x, centerOfCollider.y, -0.2f); 
        }
            
        // Started without yield, so the loop below begins polling gaze while the fade is still
        // running.
        StartCoroutine(UtilityEnumerator.FadeTo(1, _canvasGroup, _fadeDuration,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));

        while (true)
        {
            yield return StartCoroutine(LookIfAnyTargetHasGaze());

            // LookIfAnyTargetHasGaze returns one frame after it saw gaze, so by now the gaze may
            // have left every asteroid; the null check then goes back to waiting.
            var target = FindGazedTarget();

            if (target == null)
            {
                // This cannot spin within one frame, because LookIfAnyTargetHasGaze always yields
                // at least once before returning.
                continue;
            }

            crosshairRect.position = target.GetComponent<RectTransform>().position;
            crosshairRect.position -= Vector3.forward * 0.01f;
                //bring it slightly closer to camera to prevent z-fighting
            _crosshair.SetActive(true);

            // Nested iterator: MainLoop resumes only when the gaze has been away long enough or
            // the target was shot.
            yield return LookForAndDelayGazeLeaveAndInput(target);

            _crosshair.SetActive(false);

            //Replenish asteroid if all have been destroyed
            yield return StartCoroutine(CheckAsteroidStatus());
        }
    }

    private void EnableAllAsteroids()
    {
        for (int i = 0; i < _asteroids.Count; i++)
        {
            if (_asteroids[i].activeSelf == false)
            {
                _asteroids[i].SetActive(true);
            }
        }
    }

    private IEnumerator CheckAsteroidStatus()
    {
        // An empty list leaves this true, so it also counts as all destroyed.
        var allInactive = true;
        for (int i = 0; i < _asteroids.Count; i++)
        {
            if (_asteroids[i].activeSelf)
            {
                allInactive = false;
            }
        }

        if (allInactive)
        {
            // A one-second pause comes before every asteroid is reactivated together.
            yield return new WaitForSeconds(1);
            for (int i = 0; i < _asteroids.Count; i++)
            {
                _asteroids[i].SetActive(true);
            }
        }

        yield return null;
    }

    private IEnumerator LookForAndDelayGazeLeaveAndInput(GameObject target)
    {
        GazeAwareComponent targetGazeComponent = target.GetComponent<GazeAwareComponent>();

        float elapsedTimeSinceGazeLeave = 0.0f;

        // Example with _gazeLeaveDuration 0.5: gaze away for 0.3 s and then back resets the count
        // to 0, so only 0.5 s of unbroken absence ends the wait.
        while (elapsedTimeSinceGazeLeave < _gazeLeaveDuration)
        {
            if (!targetGazeComponent.HasGaze)
            {
                elapsedTimeSinceGazeLeave += Time.deltaTime;
            }
            else if (elapsedTimeSinceGazeLeave > 0.0f)
            {
                elapsedTimeSinceGazeLeave = 0.0f;
            }

            // Space is checked every frame, including frames where gaze is away but the grace
            // period has not run out.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                target.SetActive(false);
                // The clone is spawned at the target's position and removed after one second; the
                // target is only deactivated, so CheckAsteroidStatus can reactivate it later.
                var clone = Instantiate(_particles, target.transform.position, Quaternion.identity);
                Destroy(clone, 1);
                if (_audioSource != null)
                {
                    _audioSource.Play();
                }
                yield break;
            }

            yield return null;
        }
    }

    private GameObject FindGazedTarget()
    {
        // Returns the first active asteroid in list order that has gaze, so when several do, the
        // lowest index wins.
        for (int i = 0; i < _asteroids.Count; i++)
        {
            if (!_asteroids[i].activeSelf)
            {
                continue;
            }

            var asteroidGazeAware = _asteroids[i].GetComponent<GazeAwareComponent>();

            if (asteroidGazeAware.HasGaze)
            {
                return _asteroids[i];
            }
        }

        return null;
    }

    private IEnumerator LookIfAnyTargetHasGaze()
    {
        var targetHasGaze = false;

        // Inactive asteroids are skipped, so a destroyed one never ends the wait.
        while (!targetHasGaze)
        {
            for (int i = 0; i < _asteroids.Count; i++)
            {
                if (!_asteroids[i].activeSelf)
                {
                    continue;
                }

                var asteroidGazeAware = _asteroids[i].GetComponent<GazeAwareComponent>();
                if (asteroidGazeAware.HasGaze)
                {
                    targetHasGaze = true;
                }
            }

            yield return null;
        }
    }

    private void CleanUp()
    {
        _crosshair.SetActive(false);

        //make boxcollider non movable for interaction
        foreach (var boxCollider in _boxColliders)
        {
            var centerOfCollider = boxCollider.center;
            // Collider centers go to _boxColliderZOnHide, undoing the -0.2 z set when MainLoop
            // began.
            boxCollider.center = new Vector3(centerOfCollider.x, centerOfCollider.y, _boxColliderZOnHide);
        }

        StartCoroutine(UtilityEnumerator.FadeTo(_startAlphaValue, _canvasGroup, _fadeDuration,
            AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f)));
    }
}
