// Stand-in for the Unity engine, written for this project: the frame loop, coroutines, scene
// loading, input, the clock, the screen and PlayerPrefs. The host in examples/ drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part: the objects of the loaded scene and the frames that run their scripts.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();

        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        private static double time;
        private static int frame;

        /// <summary>
        /// One frame: Awake for new scripts, Start before a script's first Update, Update for
        /// active objects, then the coroutines that are due, then a scene load asked for.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frame++;
            Awaken();
            List<MonoBehaviour> scripts = Scripts();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started && Live(s)))
            {
                script.started = true;
                script.Send("Start");
            }
            foreach (MonoBehaviour script in scripts.Where(s => s.started && Live(s)))
            {
                script.Send("Update");
            }
            foreach (Coroutine routine in routines.ToList())
            {
                if (routines.Contains(routine) && routine.frame < frame && time >= routine.resumeAt - 1e-6)
                {
                    Step(routine);
                }
            }
            Input.keysDown.Clear();
            Input.touches = new Touch[0];
            if (SceneManager.pending != null)
            {
                Load(SceneManager.pending);
            }
        }

        /// <summary>
        /// Replaces the scene with the one that SceneManager's loader builds.
        /// </summary>
        public static void Load(string scene)
        {
            SceneManager.pending = null;
            objects.ForEach(o => o.inScene = false);
            objects.Clear();
            routines.Clear();
            SceneManager.loader(scene);
            Awaken();
        }

        /// <summary>
        /// Takes the object out of the scene to serve as a prefab: Instantiate puts copies back.
        /// </summary>
        public static T MakePrefab<T>(T component) where T : Component
        {
            Remove(component.gameObject);
            return component;
        }

        internal static void Remove(GameObject gameObject)
        {
            gameObject.inScene = false;
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform)
            {
                Remove(child.gameObject);
            }
        }

        internal static void Awaken()
        {
            foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = true;
                script.Send("Awake");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Coroutine routine = new Coroutine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
            return routine;
        }

        private static void Step(Coroutine routine)
        {
            bool running = false;
            try
            {
                running = Live(routine.owner) && routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            if (!running)
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.resumeAt = time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
        }

        private static List<MonoBehaviour> Scripts()
        {
            return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static bool Live(MonoBehaviour script)
        {
            return script.gameObject.inScene && script.gameObject.activeInHierarchy && script.gameObject.components.Contains(script);
        }
    }

    /// <summary>
    /// A running coroutine, as StartCoroutine hands it back for StopCoroutine.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal double resumeAt;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 480;
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        Android,
        WebGLPlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;

        /// <summary>
        /// Raised by Quit: the host ends the game.
        /// </summary>
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        A = 97
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Set by the host before a frame; keys down and touches last that one frame.
    /// </summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        public static bool mouseHeld;

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return keysHeld.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }
    }

    /// <summary>
    /// Whole numbers kept in a file, one "key=value" a line, so they last from one run to the next.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PlayerPrefs.txt");

        public static int GetInt(string key)
        {
            return Read().TryGetValue(key, out int value) ? value : 0;
        }

        public static bool HasKey(string key)
        {
            return Read().ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        private static Dictionary<string, int> Read()
        {
            return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// The maximum is excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float value => (float)random.NextDouble();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Builds a scene's objects by its name; the host registers it.
        /// </summary>
        public static Action<string> loader;

        internal static string pending;

        /// <summary>
        /// The scene is replaced at the end of the frame; static fields live on.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }
    }
}
