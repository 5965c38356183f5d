/*
 * Eases a TextMesh's colour toward _activeColor while its GazeAwareComponent has gaze and back to
 * _inactiveColor otherwise, a little each frame.
 */
using UnityEngine;

[RequireComponent(typeof(GazeAwareComponent))]
public class MenuItemHighlight : MonoBehaviour {

    private TextMesh _textMesh;

    [SerializeField]
    private Color _inactiveColor;

    [SerializeField]
    private Color _activeColor;

    private GazeAwareComponent _gazeComponent;

    private void Start()
    {
        // The TextMesh must sit on the same object; only GazeAwareComponent is required by the
        // attribute.
        _textMesh = GetComponent<TextMesh>();
        _gazeComponent = GetComponent<GazeAwareComponent>();
        _textMesh.color = _inactiveColor;
    }

    private void Update()
    {
        var c = _textMesh.color;
        // Both targets take the current alpha, so only RGB is eased and alpha is left to whatever
        // else sets it.
        _activeColor.a = _inactiveColor.a =  c.a;
        if (_gazeComponent.HasGaze)
        {
            _textMesh.color = Color.Lerp(_textMesh.color, _activeColor, Time.deltaTime*5.0f);
        }
        else
        {
            _textMesh.color = Color.Lerp(_textMesh.color, _inactiveColor, Time.deltaTime*5.0f);
        }
    }
}
