// Stand-in for Unity's engine services: time, screen, input, saved preferences, resources, the
// application, logging, device figures, coroutine yields and the inspector attributes.
using System;
using System.IO;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        static float levelLoadTime;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void LevelLoaded() => levelLoadTime = time;

        internal static void ResetState()
        {
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = levelLoadTime = 0;
            timeScale = 1;
        }
    }

    // The stand-in player is a 1080x1920 phone in portrait.
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum KeyCode { None, Escape }
    public enum TouchPhase { Moved }

    public struct Touch
    {
        public TouchPhase phase { get; }
        public Vector2 deltaPosition { get; }
    }

    // Mouse and keys of the current frame, set by the driver's input queue.
    public static class Input
    {
        static bool down, up;
        static float mouseX;
        internal static KeyCode key;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => 0;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode k) => k != KeyCode.None && key == k;
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
        public static float GetAxis(string axisName) =>
            axisName == "Mouse X" ? mouseX : throw new ArgumentException("Input Axis " + axisName + " is not setup.");

        internal static void BeginFrame()
        {
            down = up = false;
            mouseX = 0;
            key = KeyCode.None;
        }

        // A move reports the mouse's x movement this frame, times 0.1, on the "Mouse X" axis.
        internal static void Set(Vector2 position, bool press, bool release, bool moved)
        {
            if (moved) mouseX = (position.x - mousePosition.x) * 0.1f;
            mousePosition = position;
            down = press;
            up = release;
        }

        internal static void ResetState()
        {
            BeginFrame();
            mousePosition = Vector3.zero;
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        internal static void ResetState() => values.Clear();
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
    }

    // Resources/name.txt beside the program.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
            return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = path };
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { progress = 1 };
    }

    public enum RuntimePlatform { Android, IPhonePlayer, TizenPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string productName => "Game";
        public static NetworkReachability internetReachability =>
            StandIn.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        public static string persistentDataPath
        {
            get
            {
                string dir = Path.Combine(Path.GetTempPath(), "standin-player");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void OpenURL(string url) => StandIn.Write("url: " + url);
        public static void Quit() => StandIn.Write("application: quit");
    }

    public static class Debug
    {
        public static void Log(object message) => StandIn.Write(message?.ToString() ?? "Null");
        // Rays are drawn only in the editor's scene view; a player draws nothing.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    // Figures from the real process; there is no graphics card.
    public static class SystemInfo
    {
        public static string deviceModel => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
        public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture + " x" + Environment.ProcessorCount;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static int graphicsMemorySize => 0;
    }

    public static class LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string layerName) => Array.IndexOf(builtIn, layerName);
    }

    public sealed class Coroutine
    {
        internal enum Kind { Frame, Scaled, Realtime, EndOfFrame }
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal Kind kind;
        internal int frame;
        internal float resumeAt;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public class WaitForEndOfFrame { }

    public abstract class PropertyAttribute : Attribute
    {
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    // AddComponent adds the required component first.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type;
        public RequireComponent(Type requiredComponent) => m_Type = requiredComponent;
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetMonoUsedSizeLong() => GC.GetTotalMemory(false);
    }
}
