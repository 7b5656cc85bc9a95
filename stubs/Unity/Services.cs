// Stand-in for Unity's static services: Random, Debug, Input, Screen, Application, PlayerPrefs, Resources and yield instructions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run gives the same numbers until InitState is called; Unity
        /// picks an arbitrary seed at startup.
        /// </summary>
        static System.Random rng = new System.Random(0);

        public static void InitState(int seed) => rng = new System.Random(seed);

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)) * (maxInclusive - minInclusive);

        // The upper end is excluded.
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static bool held, down, up;
        static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// Only button 0 ever reports pressed here, while Unity also tracks buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        /// <summary>Host part: the pointer's screen position and whether its button is held; a press or a release counts for one frame.</summary>
        public static void SetMouse(Vector3 position, bool isHeld)
        {
            mousePosition = position;
            if (isHeld && !held) down = true;
            if (!isHeld && held) up = true;
            held = isHeld;
        }

        /// <summary>Host part: the fingers on the screen, until set again.</summary>
        public static void SetTouches(params Touch[] current) => touches = current;

        internal static void EndFrame() { down = false; up = false; }

        internal static void Reset()
        {
            held = down = up = false;
            mousePosition = Vector3.zero;
            touches = new Touch[0];
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The fullscreen argument is ignored.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        /// <summary>
        /// A fixed string here, not the project's own version as in Unity.
        /// </summary>
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        /// <summary>
        /// Does nothing: values live only in memory and are lost when the process ends, while Unity
        /// writes them to disk.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() => values.Clear();
    }

    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();

        // Art loaded without a type comes as its texture, as an image file does in Unity.
        public static Object Load(string path) =>
            Engine.prefabs.TryGetValue(path, out var prefab) ? prefab : Load(path, typeof(Texture));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(GameObject)) return Engine.prefabs.TryGetValue(path, out var prefab) ? prefab : null;
            if (!placeholders.TryGetValue((path, systemTypeInstance), out var asset))
            {
                // Art and sound are not in this repository: a blank placeholder named after the file.
                asset = (Object)Activator.CreateInstance(systemTypeInstance);
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
                placeholders[(path, systemTypeInstance)] = asset;
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
    }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public class AudioClip : Object
    {
        // A blank placeholder clip: one second of silence.
        public float length => 1f;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
