// Stand-in for the rest of UnityEngine that the scripts call: Input fed by the host, Time,
// Application, Cursor, Debug (printed through a sink the host can replace), Random, the physics
// and rendering components as plain data (Rigidbody2D, Rigidbody, Collider2D, Material,
// MeshRenderer, Light, CanvasGroup), AnimationClip, AsyncOperation and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
        A, D, S, W
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();

        /// <summary>Host side: the key goes down at the next frame and stays held until released.</summary>
        public static void Press(KeyCode key) { down.Add(key); held.Add(key); }
        public static void Release(KeyCode key) => held.Remove(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>Key names as Unity's: "escape", "space", "return", "a"...</summary>
        public static bool GetKey(string name) => Enum.TryParse(name, true, out KeyCode key) && held.Contains(key);

        internal static void EndFrame() => down.Clear();
        internal static void Clear() { down.Clear(); held.Clear(); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum ThreadPriority { Low, BelowNormal, Normal, High }

    public static class Application
    {
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        public static void Quit() => Engine.QuitRequested = true;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host may replace it.</summary>
        public static Action<string> Sink = Console.WriteLine;
        public static void Log(object message) => Sink("log: " + message);
        public static void LogWarning(object message) => Sink("warning: " + message);
        public static void LogError(object message) => Sink("error: " + message);
        public static void LogException(Exception e) => Sink("exception: " + e.GetType().Name + ": " + e.Message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        /// <summary>Integer range: min included, max excluded; min when the range is empty.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MovePosition(Vector3 p) => position = p;
        public void MoveRotation(Quaternion r) => rotation = r;
    }

    /// <summary>A box of `size` around the object's position (plus offset), a trigger.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset = Vector2.zero;
        public bool isTrigger = true;

        internal bool Overlaps(Collider2D other)
        {
            Vector2 a = transform.position + (Vector3)offset, b = other.transform.position + (Vector3)other.offset;
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Vector2 mainTextureOffset;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : Color.clear;
        public void SetColor(string property, Color value) => colors[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out var f) ? f : 0;
        public void SetFloat(string property, float value) => floats[property] = value;
        public bool HasProperty(string property) => colors.ContainsKey(property) || floats.ContainsKey(property);
    }

    public sealed class MeshRenderer : Component
    {
        public Material sharedMaterial = new Material();
        Material instance;
        /// <summary>The renderer's own copy, made on first read, as Unity does.</summary>
        public Material material => instance ??= (Material)typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(sharedMaterial, null);
    }

    public sealed class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
        public float shadowStrength = 1;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    /// <summary>A clip of `length` seconds; looping clips repeat; events call a method by name on the
    /// animated object at their time.</summary>
    public class AnimationClip : Object
    {
        public float length = 1;
        public bool isLooping = true;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class ColorUsageAttribute : Attribute { public ColorUsageAttribute(bool showAlpha) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)] public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
