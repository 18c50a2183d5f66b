// Stand-in for the Unity engine's environment: Application (platform as a setting, paths under a data folder,
// OpenURL printed), SystemInfo, Screen, Input fed by the console host, Event, Physics (nothing to hit: there is no
// physics), Debug (to the log file; errors also to stderr), GUILayout.Button answered by the console's `gui`, and
// the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        static string dataFolder = Path.GetFullPath("data");
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version = "1.0.0";
        public static bool isMobilePlatform => platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android;

        /// <summary>The folder that holds the app's files: Data (dataPath), persistent and cache folders.</summary>
        public static string DataFolder
        {
            get => dataFolder;
            set { dataFolder = Path.GetFullPath(value); Directory.CreateDirectory(dataFolder); }
        }
        public static string dataPath => Folder("Data");
        public static string persistentDataPath => Folder("persistent");
        public static string temporaryCachePath => Folder("cache");
        public static string streamingAssetsPath => Folder("Data/StreamingAssets");
        static string Folder(string name)
        {
            string path = Path.Combine(dataFolder, name);
            Directory.CreateDirectory(path);
            return path.Replace('\\', '/');
        }

        public static void OpenURL(string url) => ConsoleHost.Print("[open url] " + url);
        /// <summary>
        /// Only prints a line and the player keeps running, unlike Unity, where Quit closes the
        /// application.
        /// </summary>
        public static void Quit() => ConsoleHost.Print("[quit]");
    }

    public static class SystemInfo
    {
        /// <summary>Stable per data folder, like a device's own identifier.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.DataFolder, "device-id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 by 768 and writable here, whereas Unity reports the real window or display
        /// size through read-only properties.
        /// </summary>
        public static int width = 1024;
        public static int height = 768;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Mouse, wheel and touches, set by the console host for the frames of a drag or a scroll.</summary>
    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly List<Touch> touches = new List<Touch>();
        static float wheel;
        public static Vector3 mousePosition;

        /// <summary>
        /// Only button 0 is ever set, by SetPointer, so buttons 1 and 2 always read false here.
        /// </summary>
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// Any axis other than the wheel gives 0 here, where Unity throws an ArgumentException for
        /// an axis not set up in the input manager.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? wheel : 0f;

        /// <summary>The host's pointer for the next frame: pressed or not, at a position; on a mobile platform as a touch.</summary>
        public static void SetPointer(bool pressed, Vector3 position)
        {
            Vector3 last = mousePosition;
            down[0] = pressed && !held[0];
            up[0] = !pressed && held[0];
            held[0] = pressed;
            mousePosition = position;
            touches.Clear();
            if (Application.isMobilePlatform && (pressed || up[0]))
                touches.Add(new Touch { position = position, deltaPosition = position - last,
                    phase = down[0] ? TouchPhase.Began : up[0] ? TouchPhase.Ended : position == last ? TouchPhase.Stationary : TouchPhase.Moved });
        }
        public static void SetScroll(float delta) => wheel = delta;

        internal static void EndFrame()
        {
            down[0] = up[0] = false;
            wheel = 0;
            if (touches.Count > 0 && touches[0].phase == TouchPhase.Ended) touches.Clear();
        }
    }

    public enum EventType { MouseUp = 1, ScrollWheel = 6, Repaint = 7, Layout = 8 }

    public class Event
    {
        public EventType type = EventType.Repaint;
        public Vector2 mousePosition;
        /// <summary>
        /// One shared event made once, a Repaint at mouse position zero, whereas Unity sets current
        /// afresh for each GUI event it dispatches.
        /// </summary>
        public static Event current = new Event();
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray, out hitInfo);
    }

    public static class Debug
    {
        static StreamWriter log;
        static StreamWriter Log_ => log ?? (log = new StreamWriter(Path.Combine(Application.DataFolder, "player.log"), true) { AutoFlush = true });
        public static void Log(object message) => Log_.WriteLine(message);
        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message)
        {
            Log("Error: " + message);
            ConsoleHost.Error(message?.ToString());
        }
        public static void LogException(Exception e) => LogError(e?.ToString());
        internal static void Close() { log?.Dispose(); log = null; }
    }

    public sealed class GUILayoutOption { }

    /// <summary>A button is "clicked" in the frame after the console's `gui TEXT` names it.</summary>
    public static class GUILayout
    {
        internal static string pending;
        static bool answered;
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            if (pending == null || text != pending) return false;
            answered = true;
            return true;
        }
        public static void Label(string text, params GUILayoutOption[] options) { }
        internal static void EndFrame()
        {
            if (answered) pending = null;
            answered = false;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// These attributes drop their arguments, while Unity's TooltipAttribute, HeaderAttribute and
    /// RangeAttribute keep them in public fields (tooltip, header, min and max).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}
