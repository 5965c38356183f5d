/*
 * Eases a SpriteRenderer's colour toward _activeColor while its GazeAwareComponent has gaze and
 * toward _inactiveColor otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(GazeAwareComponent))]
public class MenuItemIconHighlight : MonoBehaviour
{

    private SpriteRenderer _renderer;

    [SerializeField]
    private Color _inactiveColor;

    [SerializeField]
    private Color _activeColor;

    private GazeAwareComponent _gazeComponent;

    private void Start()
    {
        _renderer = GetComponent<SpriteRenderer>();
        _gazeComponent = GetComponent<GazeAwareComponent>();
        _renderer.color = _inactiveColor;
    }

    private void Update()
    {
        var c = _renderer.color;
        // Copying the current alpha into both targets keeps the lerp to RGB, leaving alpha to
        // other code such as fades.
        _activeColor.a = _inactiveColor.a = c.a;

        if (_gazeComponent.HasGaze)
        {
            // A factor of deltaTime*5 is about 0.083 at 60 fps, so roughly 8% of the remaining gap
            // closes each frame.
            _renderer.color = Color.Lerp(_renderer.color, _activeColor, Time.deltaTime*5.0f);
        }
        else
        {
            _renderer.color = Color.Lerp(_renderer.color, _inactiveColor, Time.deltaTime*5.0f);
        }
    }
}
