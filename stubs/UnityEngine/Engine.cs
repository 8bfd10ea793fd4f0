// Stand-in of the Unity engine, not Unity's code: only the types and members that DM's Handtools' scripts call,
// written from how they call them, plus the frame loop (Engine) that Unity's player ran and the example drives.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public readonly GameObject parent;
        public readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            Engine.Objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes in this stub; Unity also runs OnEnable or OnDisable at once, and
        /// Awake on first activation, while here Awake waits for the next Frame.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { name = name, gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
    }

    public class Sprite : Object { }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public enum KeyCode { Q, W, E, R, T, Y, U, I, S, L, Z, X, C, V, Escape }

    public static class Input
    {
        static KeyCode? down;

        /// <summary>Host side: the key is down during the next frame only.</summary>
        public static void Press(KeyCode key) => down = key;

        public static bool GetKeyDown(KeyCode key) => down == key;

        internal static void Release() => down = null;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Only sets the flag that ends the console loop and skips a pending scene load; Unity's
        /// player exits.
        /// </summary>
        public static void Quit() => Engine.Quit = true;
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Round(float f) => (float)Math.Round(f);

        public static int RoundToInt(float f) => (int)Math.Round(f);

        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive > minInclusive ? random.Next(minInclusive, maxExclusive) : minInclusive;

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();

            public void Remove(string key)
            {
                Ints.Remove(key);
                Floats.Remove(key);
                Strings.Remove(key);
            }
        }

        static Store store = new Store();
        static string file;

        /// <summary>Host side: reads the prefs kept in this file, if there is one.</summary>
        public static void Open(string path)
        {
            file = path;
            store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
        }

        public static int GetInt(string key, int defaultValue = 0) => store.Ints.TryGetValue(key, out var v) ? v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) => store.Floats.TryGetValue(key, out var v) ? v : defaultValue;

        public static string GetString(string key, string defaultValue = "") => store.Strings.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            store.Remove(key);
            store.Ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            store.Remove(key);
            store.Floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            store.Remove(key);
            store.Strings[key] = value;
        }

        /// <summary>
        /// Writes the whole store as JSON to the file Open named; Unity keeps PlayerPrefs in a
        /// platform store such as the registry.
        /// </summary>
        public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(store));
    }

    /// <summary>Host side: what Unity's player did to run the scripts of a scene, one frame at a time.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static int Scene { get; private set; }
        public static bool Quit { get; internal set; }
        internal static int? pendingScene;
        static Action<int> build;

        /// <summary>Reads the PlayerPrefs (this file, else the one HANDTOOLS_PREFS names) and loads scene 0.</summary>
        public static void Boot(Action<int> sceneBuilder, string prefsFile = null)
        {
            build = sceneBuilder;
            Quit = false;
            pendingScene = null;
            Input.Release();
            PlayerPrefs.Open(prefsFile ?? Environment.GetEnvironmentVariable("HANDTOOLS_PREFS") ?? "playerprefs.json");
            Load(0, false);
        }

        static List<MonoBehaviour> Behaviours() => Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Load(int index, bool loaded)
        {
            // Objects are dropped without OnDisable or OnDestroy, which Unity calls on the objects
            // of the scene it unloads.
            Objects.Clear();
            Scene = index;
            build(index);
            foreach (var b in Behaviours().Where(b => b.gameObject.activeInHierarchy))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (loaded)
                foreach (var b in Behaviours().Where(b => b.gameObject.activeInHierarchy))
                    Call(b, "OnLevelWasLoaded", index);
        }

        /// <summary>One frame: Awake and Start where due, Update on every active behaviour, then a pending scene load.</summary>
        public static void Frame()
        {
            var behaviours = Behaviours();
            foreach (var b in behaviours.Where(b => b.gameObject.activeInHierarchy))
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (var b in behaviours)
                if (b.started && b.gameObject.activeInHierarchy)
                    Call(b, "Update");
            Input.Release();
            if (pendingScene is int index && !Quit)
            {
                pendingScene = null;
                Load(index, true);
            }
        }

        /// <summary>Writes the PlayerPrefs, as Unity does when the program ends.</summary>
        public static void End() => PlayerPrefs.Save();

        static void Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            var m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || m.GetParameters().Length != args.Length)
                return;
            try
            {
                m.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        /// <summary>Prints an exception from a script or a listener to stderr with the script's name; the frame goes on.</summary>
        internal static void Report(Exception e)
        {
            var script = new StackTrace(e).GetFrames().Select(f => f.GetMethod()?.DeclaringType)
                .FirstOrDefault(t => t != null && typeof(MonoBehaviour).IsAssignableFrom(t));
            Console.Error.WriteLine($"{script?.Name ?? "listener"}: {e.GetType().Name}: {e.Message}");
        }
    }
}
