// Stand-in for Unity's static services: Debug, Time, Random, Application, Input, Screen and the
// attributes the scripts carry. Time and Input follow the host's frames.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static void Log(object message) { Engine.WriteLog(LogType.Log, message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Engine.WriteLog(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Engine.WriteLog(LogType.Error, message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Engine.WriteLog(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
    }

    public static class Time
    {
        internal static float scaledTime, realTime, lastDelta;
        internal static int frames;

        public static float timeScale = 1f;
        public static float deltaTime { get { return lastDelta * timeScale; } }
        public static float unscaledDeltaTime { get { return lastDelta; } }
        public static float time { get { return scaledTime; } }
        public static float unscaledTime { get { return realTime; } }
        /// <summary>
        /// Unity's realtimeSinceStartup keeps advancing during a frame. Here it stays at the
        /// frame's time, like unscaledTime.
        /// </summary>
        public static float realtimeSinceStartup { get { return realTime; } }
        public static int frameCount { get { return frames; } }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            // A seed replays System.Random's sequence, not the numbers Unity would give for the
            // same seed.
            generator = new System.Random(seed);
        }

        /// <summary>Excludes max, as Unity's int Range does (returns min when max &lt;= min).</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        /// <summary>Includes max, as Unity's float Range does.</summary>
        public static float Range(float min, float max)
        {
            return min + generator.Next(0, 0x1000001) / (float)0x1000000 * (max - min);
        }

        public static float value
        {
            get { return Range(0f, 1f); }
        }
    }

    public enum RuntimePlatform { WindowsPlayer = 2, LinuxPlayer = 13, Android = 11, IPhonePlayer = 8 }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Always LinuxPlayer here, whatever the machine. Unity reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void Quit()
        {
            Engine.Quit();
        }

        public static void OpenURL(string url)
        {
            // Unlike Unity, nothing is opened: the URL is only logged and recorded in
            // Engine.OpenedUrls.
            Debug.Log("Application.OpenURL: " + url);
            Engine.OpenedUrls.Add(url);
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, L = 108, S = 115, W = 119 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<int> mouseUp = new HashSet<int>();

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp.Contains(button); }
        public static Vector3 mousePosition;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, where Unity reports the real window size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            // Unity returns -1 for an unknown name. Here the name is appended and gets the next
            // index, 6 for the first.
            int index = names.IndexOf(layerName);
            if (index < 0 && !string.IsNullOrEmpty(layerName))
            {
                names.Add(layerName);
                index = names.Count - 1;
            }
            return index;
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
