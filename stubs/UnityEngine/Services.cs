// Stand-in for the Unity engine: time, input, saved prefs, log, application and device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public enum KeyCode
    {
        Space,
        LeftArrow,
        RightArrow
    }

    // A key the host presses is down (or up) for the next frame only.
    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static void Press(KeyCode key) => down.Add(key);
        public static void Release(KeyCode key) => up.Add(key);

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    // Kept in memory for the run, across scene loads.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    // A device: the vibration is only printed.
    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }
}
