/*
 * On the screen detection event, screens under 1080 pixels high get every TextMesh's font size
 * halved and character size doubled; the handler then unsubscribes and disables itself, so it runs
 * only once.
 */
using UnityEngine;

public class AdaptFontSize : MonoBehaviour
{
    void Start()
    {
        AutoDetectScreenResolutionAndQuality.OnDetectionIsDone += OnDetectionIsDoneFunction; // Subscribe
    }

    private void OnDetectionIsDoneFunction(object sender, System.EventArgs e)
    {
        int screenHeight = Screen.height;

        if (screenHeight < 1080)
        {
            TextMesh[] texts = FindObjectsOfType<TextMesh>();
            foreach (TextMesh text in texts)
            {
                int fontSize = text.fontSize;
                if(fontSize == 0)
                {
                    fontSize = text.font.fontSize;
                }
                float characterSize = text.characterSize;
                // Integer halving: 40 becomes 20 and 41 also becomes 20; a zero size has already
                // fallen back to the font's own size.
                text.fontSize = fontSize / 2;
                text.characterSize = characterSize * 2;
            }
            Debug.Log("FontSizes adapted to low resolution");
        }

        AutoDetectScreenResolutionAndQuality.OnDetectionIsDone -= OnDetectionIsDoneFunction; // Unsubscribe
        this.enabled = false;
    }
}
