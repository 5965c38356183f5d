using UnityEngine;

/// <summary>
/// Enabled by PresenceInteraction: dims the screen while the user is away and clears it when the user is back.
/// </summary>
public class PresenceDimScreen : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer _dimSpriteRenderer;
    [SerializeField]
    private float _dimmedAlpha = 0.8f;
    [SerializeField]
    private float _fadeSpeed = 2.0f;

    private void Update()
    {
        var targetAlpha = EyeXHost.GetInstance().IsUserPresent ? 0.0f : _dimmedAlpha;
        var color = _dimSpriteRenderer.color;
        color.a = Mathf.Lerp(color.a, targetAlpha, Time.deltaTime * _fadeSpeed);
        _dimSpriteRenderer.color = color;
    }
}
