/*
 * Turns this object every frame toward one of two targets, picked from the animator's current
 * base-layer state. After "LeftTurn" it faces the camera target, and after "RightTurn" it faces
 * the away target.
 */
using UnityEngine;

public class EyeLookAt : MonoBehaviour
{
    [SerializeField]
    private Transform _lookAtTransformCamera;

    [SerializeField]
    private Transform _lookAtTransformAway;

    [SerializeField]
    private Animator _animator;

    /// <summary>
    /// Keeps its value through any other state and starts false, so the object faces the away
    /// target until "LeftTurn" is reached.
    /// </summary>
    private bool _lookAtCamera;

    void Start()
    {
    }

    void Update()
    {
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("RightTurn"))
        {
            _lookAtCamera = false;
        }
        else if (_animator.GetCurrentAnimatorStateInfo(0).IsName("LeftTurn"))
        {
            _lookAtCamera = true;
        }

        if (_lookAtCamera)
        {
            transform.LookAt(_lookAtTransformCamera.position);
        }
        else
        {
            transform.LookAt(_lookAtTransformAway);
        }
    }
}
