// Stand-ins for UnityEngine's small services: Input (a device: only the host sets its state), Debug and
// Application (log to standard output), Cursor, Gizmos (draws nothing) and the inspector attributes (markers only).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> buttons = new Dictionary<string, int>();   // held button -> first frame held

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetButton(string buttonName, bool pressed)
        {
            if (!pressed) buttons.Remove(buttonName);
            else if (!buttons.ContainsKey(buttonName)) buttons[buttonName] = Time.frameCount + 1;
        }

        /// <summary>
        /// An axis that was never set gives 0 here; Unity throws an ArgumentException for an axis
        /// not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        /// <summary>
        /// Gives the same value as GetAxis here, since nothing is smoothed; Unity's GetAxis eases
        /// towards the input, while GetAxisRaw does not.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetButton(string buttonName) => buttons.ContainsKey(buttonName);
        // True in the first frame after the press.
        public static bool GetButtonDown(string buttonName) => buttons.TryGetValue(buttonName, out int f) && f == Time.frameCount;

        internal static void Clear()
        {
            axes.Clear();
            buttons.Clear();
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, "", LogType.Log);
        public static void LogWarning(object message) => Write(message, "", LogType.Warning);
        public static void LogError(object message) => Write(message, "", LogType.Error);
        public static void LogException(Exception exception) =>
            Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default) { }

        static void Write(object message, string stackTrace, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(text);
            Application.Raise(text, stackTrace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        /// <summary>
        /// Always false here; Unity's is true when running inside the Editor.
        /// </summary>
        public static bool isEditor => false;

        internal static void Raise(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
