// Stand-in for Unity's static services: time, input, screen, application, log, saved values,
// random numbers, resources, immediate GUI, fog and gizmos.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Here the smoothed value is just the last frame's deltaTime, unlike Unity, which averages
        /// it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float time { get; internal set; }
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static int touchCount => Engine.touches.Count;
        public static Touch GetTouch(int index) => Engine.touches[index];
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w; height = h;
            Engine.Log($"screen set to {w}x{h}");
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) => Engine.RequestLevel(name);
        /// <summary>
        /// Quit in this stub only raises the engine's quit flag and logs, unlike Unity, which
        /// closes the built player.
        /// </summary>
        public static void Quit() { Engine.quit = true; Engine.Log("application quit"); }
        /// <summary>
        /// OpenURL here only logs the address, unlike Unity, which hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Engine.Log($"open url {url}");
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log($"log: {message}");
        public static void LogError(object message) => Engine.Log($"error: {message}");
    }

    public static class PlayerPrefs
    {
        // The saved values; the host loads and stores them between runs.
        public static readonly SortedDictionary<string, string> values = new SortedDictionary<string, string>();
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string def) => values.TryGetValue(key, out string v) ? v : def;
        public static void SetInt(string key, int value) => values[key] = value.ToString(inv);
        public static int GetInt(string key, int def) => values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, inv, out int i) ? i : def;
        public static void SetFloat(string key, float value) => values[key] = value.ToString("R", inv);
        public static float GetFloat(string key, float def) => values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, inv, out float f) ? f : def;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static int seed { set => rng = new System.Random(value); }
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Resources
    {
        // Prefabs by resource path, registered by the host.
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
        public static Object[] LoadAll(string path) => assets.Where(p => p.Key.StartsWith(path + "/")).Select(p => p.Value).ToArray();
    }


    public class GUIStyle
    {
        public int fontSize;
        public Font font;
    }

    public static class GUI
    {
        public static void Box(Rect position, string text) => Engine.Log($"box: {text}");
        public static void Box(Rect position, string text, GUIStyle style) => Box(position, text);
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static FogMode fogMode;
        public static float fogDensity;
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// The body is empty, so nothing is drawn, unlike Unity, which draws a solid sphere in the
        /// scene view.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
