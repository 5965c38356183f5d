/*
 * Wraps Application.Quit so callers can end the application with one call.
 */
using UnityEngine;

public static class UtilityGeneral
{
    public static void Quit()
    {
        Application.Quit();
    }
}
