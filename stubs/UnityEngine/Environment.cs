// Stand-in for Unity's application services (not the engine): time, input, screen, quality settings,
// cursor, quitting, player prefs and the log. The host sets time, keys and axes through Host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double Now;

        public static float deltaTime { get; internal set; }

        public static float timeSinceLevelLoad
        {
            get { return (float)Now; }
        }
    }

    public enum KeyCode
    {
        Return,
        Escape,
        Space
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key)
        {
            // True for as long as the key stays in Pressed; Unity gives true only in the frame in
            // which the key went down.
            return Pressed.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return Axes.TryGetValue(axisName, out value) ? value : 0f;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; }

        public static int height { get; private set; }

        public static Resolution currentResolution { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            if (fullscreen)
            {
                currentResolution = new Resolution { width = width, height = height };
            }
        }
    }

    public static class QualitySettings
    {
        private static int _level;

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            _level = index;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; }
    }

    public static class Application
    {
        internal static bool QuitCalled;

        public static void Quit()
        {
            QuitCalled = true;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held in memory only, so nothing outlasts the process; Unity keeps player prefs between
        /// runs.
        /// </summary>
        private static readonly Dictionary<string, string> _prefs = new Dictionary<string, string>();

        public static void SetString(string key, string value)
        {
            _prefs[key] = value;
        }

        public static bool HasKey(string key)
        {
            return _prefs.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            _prefs.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
