/*
 * On Run, moves a box collider's centre to z -0.1, sets the animator to turn left, raises three
 * blend-shape weights and brightens a light. It then loops, waiting for gaze to arrive and then
 * for gaze to stay away long enough. Stop ends that loop and reverses each change: the collider
 * goes to the configured hide depth, the animator turns right, the blend shapes go to zero and the
 * light returns to 0.75.
 */
using System.Collections;
using UnityEngine;

public class GazeResponsivenessInteraction : RunnableBase
{
    [SerializeField]
    private float _gazeLeaveDuration;

    [SerializeField]
    private BoxCollider _boxCollider;

    [SerializeField]
    private float _boxColliderZOnHide;

    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private SkinnedMeshRenderer _meshRenderer;

    [SerializeField]
    private Light _light;

    private SpriteRenderer _spriteRenderer;
    private GazeAwareComponent _gazeAwareComponent;

    /// <summary>
    /// Stopping first keeps at most one main loop running when Run is called repeatedly.
    /// </summary>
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

    void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _gazeAwareComponent = GetComponent<GazeAwareComponent>();
        _light.intensity = 0.75f;
    }

    private IEnumerator MainLoop()
    {
        var initialCenter = _boxCollider.center;
        _boxCollider.center = new Vector3(initialCenter.x, initialCenter.y, -0.1f);

        _animator.SetBool("TurnLeft", true);
        _animator.SetBool("TurnRight", false);
        _meshRenderer.SetBlendShapeWeight(35, 10);
        _meshRenderer.SetBlendShapeWeight(41, 45);
        _meshRenderer.SetBlendShapeWeight(42, 45);
        _light.intensity = 1;

        while (true)
        {
            yield return new WaitUntil(() => _gazeAwareComponent.HasGaze);

            yield return StartCoroutine(LookForAndDelayGazeLeave());
        }
    }

    private IEnumerator LookForAndDelayGazeLeave()
    {
        var elapsedTimeSinceGazeLeave = 0f;
        // Ends only after _gazeLeaveDuration seconds of unbroken absence of gaze. With a duration
        // of 1, leaving for 0.6 s and then returning resets the count, so a further full second
        // away is needed. A duration of zero or less ends at once without yielding.
        while (elapsedTimeSinceGazeLeave < _gazeLeaveDuration)
        {
            if (!_gazeAwareComponent.HasGaze)
            {
                elapsedTimeSinceGazeLeave += Time.deltaTime;
            }
            else if (elapsedTimeSinceGazeLeave > 0)
            {
                elapsedTimeSinceGazeLeave = 0;
            }
            yield return null;
        }
    }

    private void CleanUp()
    {
        var center = _boxCollider.center;
        _boxCollider.center = new Vector3(center.x, center.y, _boxColliderZOnHide);
        _light.intensity = 0.75f;

        _animator.SetBool("TurnRight", true);
        _animator.SetBool("TurnLeft", false);
        _meshRenderer.SetBlendShapeWeight(35, 0);
        _meshRenderer.SetBlendShapeWeight(41, 0);
        _meshRenderer.SetBlendShapeWeight(42, 0);
    }
}
