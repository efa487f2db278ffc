// Stand-in for the Unity engine (not Unity's code): time, screen, application, input, saved
// preferences, resources, scenes, physics bodies, rendering and the camera. Values that a device or
// the player would give are set by the host through Host.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, realtimeSinceStartup, timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Screen
    {
        public static bool fullScreen;
        /// <summary>
        /// Fixed at 800 by 600, where Unity reports the device's screen size.
        /// </summary>
        public static int width = 800, height = 600;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Only records the URL for Host.Describe, where Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Host.urls.Add(url);
        /// <summary>
        /// Only sets a flag that stops Host.Frames, where Unity ends the player.
        /// </summary>
        public static void Quit() => Host.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    public static class Input
    {
        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static string[] joysticks = new string[0];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static string[] GetJoystickNames() => joysticks;
    }

    /// <summary>
    /// Kept in the file that the environment variable UNITY_PLAYERPREFS names (default
    /// ~/.playerprefs), one "key=value" a line; Save writes it.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> prefs;
        static string file => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");
        static Dictionary<string, string> all => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static void SetFloat(string key, float value) => all[key] = value.ToString("R", CultureInfo.InvariantCulture);
        public static void SetInt(string key, int value) => all[key] = value.ToString(CultureInfo.InvariantCulture);
        public static float GetFloat(string key, float defaultValue) => all.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static int GetInt(string key, int defaultValue) => all.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        /// <summary>
        /// Values set above stay in memory until Save is called, and Host.Reset drops unsaved ones,
        /// where Unity also writes preferences to disk when the application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
    }

    public static class Resources
    {
        /// <summary>
        /// Finds only prefabs that Host.Asset listed under exactly this folder name, not assets
        /// under a Resources folder as in Unity.
        /// </summary>
        public static T[] LoadAll<T>(string path) => Host.resources.TryGetValue(path, out var list) ? list.OfType<T>().ToArray() : new T[0];
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
        public void AddForce(Vector3 force) => velocity += force * (Time.fixedDeltaTime / mass);
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
        Material own;
        // As in the engine, material gives this renderer its own copy of the shared material.
        public Material material => own ??= new Material { color = sharedMaterial.color };
        internal override Component Copy()
        {
            Renderer r = (Renderer)base.Copy();
            r.own = null;
            return r;
        }
    }

    /// <summary>Looks along +z from its position, with no rotation.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 position)
        {
            float half = Mathf.Tan(fieldOfView / 2 * Mathf.Deg2Rad);
            return new Ray(transform.position, new Vector3((2 * position.x / Screen.width - 1) * half * Screen.width / Screen.height,
                (2 * position.y / Screen.height - 1) * half, 1));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built from the host's builder at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
    }
}
