// Stand-in for the UnityEngine game engine, which cannot be had here: only the members that the
// game's scripts and the start call, plus the engine's own part (Engine: run a frame, press a key,
// unload the scene). It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        bool destroyed;

        internal void Destroyed() { destroyed = true; }

        /// <summary>The first live scene object of the type.</summary>
        public static Object FindObjectOfType(Type type)
        {
            // This stub returns the first object of the type even when its GameObject is inactive,
            // unlike Unity's FindObjectOfType, which by default skips inactive objects.
            foreach (Object sceneObject in Engine.sceneObjects)
                if (type.IsInstanceOfType(sceneObject))
                    return sceneObject;
            return null;
        }

        // A destroyed object equals null, as the engine's objects do.
        public override bool Equals(object other)
        {
            return other == null ? destroyed : ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
    }

    public class GameObject : Object
    {
        public bool activeSelf { get; private set; } = true;

        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            Engine.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.name = name;
            component.gameObject = this;
            if (component is Transform)
                transform = component as Transform;
            Engine.Add(component);
            return component;
        }

        /// <summary>
        /// In this stub SetActive only sets the flag. Unity also runs OnEnable or OnDisable on the
        /// object's behaviours and applies the change to its children.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the named IEnumerator method up to its first yield, the rest on later frames.</summary>
        public void StartCoroutine(string methodName)
        {
            Engine.StartCoroutine((IEnumerator)Engine.Call(this, methodName));
        }
    }

    public class ParticleSystem : Component { }

    public class Texture2D : Object { }

    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        internal TextAsset(byte[] bytes) { this.bytes = bytes; }
    }

    /// <summary>A plain orthographic camera looking down the z axis from its position.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;

        float pixelsPerUnit { get { return pixelHeight / (2f * orthographicSize); } }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 eye = transform.position;
            return new Vector3((point.x - eye.x) * pixelsPerUnit + pixelWidth / 2f, (point.y - eye.y) * pixelsPerUnit + pixelHeight / 2f, point.z - eye.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            Vector3 eye = transform.position;
            return new Vector3((point.x - pixelWidth / 2f) / pixelsPerUnit + eye.x, (point.y - pixelHeight / 2f) / pixelsPerUnit + eye.y, point.z + eye.z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }

        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }

        public static float Max(float a, float b) { return Math.Max(a, b); }

        public static int Min(int a, int b) { return Math.Min(a, b); }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static float value { get { return (float)generator.NextDouble(); } }

        /// <summary>
        /// This stub never returns max, because NextDouble is below 1. Unity's float Range and
        /// Random.value can both return their upper bound.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

        /// <summary>Excludes max; gives min when max is not above it.</summary>
        public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogWarning(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine(message); }
    }

    public enum KeyCode { C = 99, X = 120, Z = 122 }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    /// <summary>Loads from the Resources folder beside the built files: a .png gives a Texture2D, any other file a TextAsset.</summary>
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            string fullPath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(fullPath);
            if (!Directory.Exists(folder))
                return null;
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(fullPath) + ".*"))
            {
                Object asset = file.EndsWith(".png") ? new Texture2D() : new TextAsset(File.ReadAllBytes(file));
                asset.name = Path.GetFileNameWithoutExtension(file);
                if (type.IsInstanceOfType(asset))
                    return asset;
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditModeAttribute : Attribute { }

    /// <summary>
    /// The engine's own part, for the start and the tests: runs a frame, presses a key for the next
    /// frame, unloads the scene.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<Object> sceneObjects = new List<Object>();
        static readonly List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> started = new List<MonoBehaviour>();
        static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        static readonly HashSet<KeyCode> keysForNextFrame = new HashSet<KeyCode>();

        internal static void Add(Object sceneObject)
        {
            // A new behaviour waits in the awake list until the next RunFrame, whereas Unity calls
            // Awake inside AddComponent on an active object. In this stub, fields set right after
            // AddComponent are therefore already in place when Awake runs.
            sceneObjects.Add(sceneObject);
            if (sceneObject is MonoBehaviour)
                toAwake.Add(sceneObject as MonoBehaviour);
        }

        /// <summary>Awake of every new behaviour, Start of each not yet started, Update of each on an active object, then coroutines.</summary>
        public static void RunFrame(float delta)
        {
            Time.deltaTime = delta;
            Input.keysDown = new HashSet<KeyCode>(keysForNextFrame);
            keysForNextFrame.Clear();

            List<MonoBehaviour> awaking = new List<MonoBehaviour>(toAwake);
            toAwake.Clear();
            foreach (MonoBehaviour behaviour in awaking)
            {
                Call(behaviour, "Awake");
                toStart.Add(behaviour);
            }

            List<MonoBehaviour> starting = new List<MonoBehaviour>(toStart);
            toStart.Clear();
            foreach (MonoBehaviour behaviour in starting)
            {
                Call(behaviour, "Start");
                started.Add(behaviour);
            }

            foreach (MonoBehaviour behaviour in started.ToArray())
                if (behaviour != null && behaviour.gameObject.activeSelf)
                    Call(behaviour, "Update");

            // Each coroutine moves one step per frame whatever it yields. This stub ignores yield
            // instructions such as WaitForSeconds, which Unity honours.
            foreach (IEnumerator coroutine in coroutines.ToArray())
                if (!coroutine.MoveNext())
                    coroutines.Remove(coroutine);
        }

        public static void PressKey(KeyCode key) { keysForNextFrame.Add(key); }

        /// <summary>Destroys every object of the scene, calling OnDestroy of the behaviours that woke.</summary>
        public static void UnloadScene()
        {
            foreach (MonoBehaviour behaviour in started)
                Call(behaviour, "OnDestroy");
            foreach (Object sceneObject in sceneObjects)
                sceneObject.Destroyed();
            sceneObjects.Clear();
            toAwake.Clear();
            toStart.Clear();
            started.Clear();
            coroutines.Clear();
            keysForNextFrame.Clear();
        }

        internal static void StartCoroutine(IEnumerator coroutine)
        {
            if (coroutine.MoveNext())
                coroutines.Add(coroutine);
        }

        // Calls a behaviour's own method of that name, as the engine does, whatever its access.
        internal static object Call(MonoBehaviour behaviour, string methodName)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                    return method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            return null;
        }
    }
}
