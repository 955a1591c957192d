// Stands in for the Unity engine: its objects, components, scene, frame loop and coroutines, with
// only the members that the game's scripts and the example host call. Engine is the host's handle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Unity also treats a destroyed object as false; this stub tests for null only.
        /// </summary>
        public static implicit operator bool(Object exists) => exists != null;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // AddComponent here calls no Awake, and StartScene runs it later. Unity runs a new
            // script's Awake at once when its object is active.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // The stand-in has no hierarchy, so the object's own components are all its children's.
        public T GetComponentInChildren<T>() => GetComponent<T>();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(routine);
            return new Coroutine();
        }

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>
    /// The current scene and its frame loop: the host starts a new scene, builds its objects, starts
    /// it (Awake, then Start) and runs frames (Update, then the coroutines whose wait is over).
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(IEnumerator routine, float resumeAt)> waiting = new List<(IEnumerator, float)>();

        public static void NewScene()
        {
            objects.Clear();
            waiting.Clear();
            Time.frameCount = 0;
        }

        public static void StartScene()
        {
            // Here Awake and Start go only to enabled scripts on active objects, while Unity also
            // calls Awake on a disabled script whose object is active.
            Call("Awake");
            Call("Start");
        }

        public static void Frame()
        {
            Time.frameCount++;
            Call("Update");
            var due = waiting.Where(w => Time.time >= w.resumeAt).ToList();
            waiting.RemoveAll(due.Contains);
            foreach (var (routine, _) in due)
                Resume(routine);
            Input.Clear();
        }

        internal static IEnumerable<T> Active<T>() where T : Behaviour =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().Where(b => b.enabled).ToList();

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        // Unity calls these messages by name, private or not.
        private static void Call(string message)
        {
            foreach (var behaviour in Active<MonoBehaviour>())
                behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                    ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame here lasts exactly 1/60 s and Time.time is the frame count times that, while
        /// Unity's frame time varies.
        /// </summary>
        public static readonly float deltaTime = 1f / 60;
        public static int frameCount { get; internal set; }
        public static float time => frameCount * deltaTime;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class HideInInspector : Attribute { }
}
