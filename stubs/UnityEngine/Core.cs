// Stand-in for Unity's core runtime services (UnityEngine): coroutines and their yields, Time,
// Input, Debug, Cursor, PlayerPrefs, Application, LayerMask, Resources and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        internal bool _stopped, _ran;
        internal int _readyFrame;
        internal double _resumeAt;
        internal Func<bool> _until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
        }
    }

    /// <summary>Resumes at the first frame at least this many seconds of game time later; one
    /// instance can be yielded again and again.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds) => _seconds = seconds;
    }

    /// <summary>Checked every frame after Update; resumes in the frame it holds.</summary>
    public sealed class WaitUntil
    {
        internal readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate) => _predicate = predicate;
    }

    public static class Time
    {
        /// <summary>
        /// Always one fixed step of 0.02 seconds, while Unity gives the real time the last frame
        /// took.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        /// <summary>
        /// Counts only frames run times the fixed step, so it grows by exactly 0.02 per Frame and
        /// starts at 0 after Reset.
        /// </summary>
        public static float time => (float)Engine.Now;
    }

    public enum KeyCode
    {
        Return = 13,
        RightControl = 305,
    }

    /// <summary>Keys and mouse buttons pressed this frame, set by the host.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        internal static readonly bool[] _down = new bool[3], _held = new bool[3];

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => _keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => _down[button];
        public static bool GetMouseButton(int button) => _held[button];

        internal static void Clear()
        {
            _keys.Clear();
            Array.Clear(_down);
            Array.Clear(_held);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output(message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Output("Error: " + message);
        public static void LogException(Exception exception) => Engine.Output("Exception: " + exception);
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        /// <summary>
        /// Only the texture is kept; the hotspot and cursor mode are ignored, though Unity uses
        /// both.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Engine.CursorTexture = texture;
    }

    /// <summary>Kept in memory; Save writes them to Engine.PrefsFile, which the next run reads.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, float> _values;

        private static Dictionary<string, float> Values => _values ??= File.Exists(Engine.PrefsFile)
            ? File.ReadAllLines(Engine.PrefsFile).Select(line => line.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, float>();

        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetFloat(string key, float value) => Values[key] = value;

        public static void Save() =>
            File.WriteAllLines(Engine.PrefsFile, Values.Select(p => p.Key + "=" + p.Value.ToString("R", CultureInfo.InvariantCulture)));

        internal static void Forget() => _values = null;
    }

    public static class Application
    {
        public static void Quit() => Engine.HasQuit = true;
    }

    public static class LayerMask
    {
        private static readonly string[] _layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// Only the built-in layers listed here are known, so a layer added in a project's settings
        /// also gives -1, as any undefined name does in Unity.
        /// </summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(_layers, layerName);
    }

    /// <summary>Finds the assets that the host registered under a folder.</summary>
    public static class Resources
    {
        public static T[] LoadAll<T>(string path) where T : Object => Engine.Resources(path).OfType<T>().ToArray();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class PropertyAttribute : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is dropped here, while Unity's HeaderAttribute keeps it in its header
        /// field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public class TextAreaAttribute : PropertyAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;

        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public DefaultExecutionOrder(int order) => this.order = order;

        public int order { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName, int order = 0) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
