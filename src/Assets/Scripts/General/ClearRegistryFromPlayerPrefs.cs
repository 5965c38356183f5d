using UnityEngine;

/// <summary>
/// Clears the registry at the end of the applications lifetime.
/// </summary>
public class ClearRegistryFromPlayerPrefs : MonoBehaviour
{
    void OnDestroy()
    {
        PlayerPrefs.DeleteAll();
    }
}
