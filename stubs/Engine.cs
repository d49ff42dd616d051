// Stand-in for the Unity engine: objects, the player loop, scenes, coroutines and saved settings,
// only as far as the game's scripts use them. See the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal bool kept;

        internal virtual bool alive => !destroyed;

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = (object)a == null || !a.alive;
            bool bGone = (object)b == null || !b.alive;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            PlayerLoop.objects.Remove(obj as GameObject);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            target.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return PlayerLoop.objects.SelectMany(o => o.components).OfType<T>().Where(c => c.alive).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        internal override bool alive => !destroyed && gameObject.alive;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                PlayerLoop.routines.Add((this, routine, PlayerLoop.WakeTime(routine.Current)));
            }
        }

        internal void Call(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    /// <summary>
    /// What the player does around the scripts: the build's scene list, scene loads and frames.
    /// Time is frame time: each frame is 1/60 s, run as fast as the machine goes.
    /// </summary>
    public static class PlayerLoop
    {
        public const double frameTime = 1.0 / 60;

        /// <summary>
        /// The build settings: build index -> the code that builds that scene's objects.
        /// </summary>
        public static readonly List<Action> scenes = new List<Action>();
        public static int scene = -1;
        internal static int pendingScene = -1;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        private static double time;

        /// <summary>
        /// Starts the game afresh, as a new launch does: nothing is left of an earlier run but the
        /// saved PlayerPrefs; scene 0 loads and runs until idle.
        /// </summary>
        public static void Boot()
        {
            objects.ForEach(o => o.kept = false);
            SceneManagement.SceneManager.LoadScene(0);
            RunUntilIdle();
        }

        internal static double WakeTime(object instruction)
        {
            return time + (instruction is WaitForSecondsRealtime wait ? wait.seconds : 0);
        }

        static MonoBehaviour[] Behaviours()
        {
            return Object.FindObjectsOfType<MonoBehaviour>();
        }

        public static void Frame()
        {
            if (pendingScene >= 0)
            {
                foreach (GameObject o in objects.ToArray())
                {
                    if (!o.kept)
                        Object.Destroy(o);
                }
                scene = pendingScene;
                pendingScene = -1;
                scenes[scene]();
                foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken))
                {
                    b.awoken = true;
                    b.Call("Awake");
                }
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                b.Call("Update");
            }
            routines.RemoveAll(r => !r.owner.alive);
            foreach (var r in routines.ToArray())
            {
                if (r.wake > time)
                    continue;
                routines.Remove(r);
                if (r.routine.MoveNext())
                    routines.Add((r.owner, r.routine, WakeTime(r.routine.Current)));
            }
            time += frameTime;
        }

        /// <summary>
        /// Runs one frame, then more while a coroutine waits or a scene load is pending.
        /// </summary>
        public static void RunUntilIdle()
        {
            do
            {
                Frame();
            }
            while (pendingScene >= 0 || routines.Count > 0);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    /// <summary>
    /// Keeps its ints in a small file in the working folder, read at the first use and written on
    /// each change, so they survive a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string path = "PlayerPrefs.txt";
        private static readonly Dictionary<string, int> prefs = File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        static void Save()
        {
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue)
        {
            return prefs.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            prefs.Remove(key);
            Save();
        }
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        /// <summary>
        /// With no state machine to take it, a trigger stays set.
        /// </summary>
        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out bool value) && value;
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect on the next frame, as in Unity.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            PlayerLoop.pendingScene = sceneBuildIndex;
        }
    }
}
