/*
 * Keeps this camera's viewport rectangle centred over a followed object as seen by the main
 * camera, with a size proportional to the object's x scale. The camera shows only while that scale
 * exceeds 2; otherwise a placeholder sprite shows instead.
 */
using UnityEngine;

public class InsetCameraFollowObject : MonoBehaviour
{
    [SerializeField]
    private GameObject _followObject;

    private Camera _camera;

    private Vector2 _initialSize;

    [SerializeField]
    private SpriteRenderer _placeholder;

    [SerializeField]
    private float _yOffset = 2f;

    private void Awake()
    {
        _camera = GetComponent<Camera>();
        // This is the size per unit of x scale. For example, a 0.2 by 0.2 rect at scale 1 becomes
        // 0.6 by 0.6 at scale 3, and centring it at viewport (0.5, 0.5) puts its corner at (0.2,
        // 0.2).
        _initialSize = _camera.rect.size / _followObject.transform.lossyScale.x;
    }

    void Update()
    {
        Bounds rTBounds = _followObject.GetComponent<Renderer>().bounds;
        Rect rect = _camera.rect;
        Vector2 viewportPos = Camera.main.WorldToViewportPoint(_followObject.transform.position + Vector3.up * _yOffset);
        rect.size = _initialSize * _followObject.transform.lossyScale.x;
        viewportPos.x -= rect.size.x / 2;
        viewportPos.y -= rect.size.y / 2;
        rect.position = viewportPos;
        _camera.rect = rect;

        _camera.enabled = _followObject.transform.lossyScale.x > 2;
        _placeholder.enabled = !_camera.enabled;
    }
}
