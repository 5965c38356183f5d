/*
 * Hides the cursor at start and quits through UtilityGeneral.Quit whenever Escape is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ApplicationSetup : MonoBehaviour
{
    void Start()
    {
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UtilityGeneral.Quit();
        }
    }
}
