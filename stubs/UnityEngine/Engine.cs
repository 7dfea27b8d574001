// Stands in for the Unity engine: the frame loop of the Unity player, and the host's side of it
// (stepping frames, keeping prefabs out of the scene, registering levels), with Time, Input,
// Application and Cursor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        public const float step = 0.02f;
        public static int screenWidth = 800;
        public static int screenHeight = 600;
        public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
        internal static double now;

        // An empty scene at time 0 on an 800 x 600 screen, with no levels, layer rules or input.
        public static void Reset() {
            screenWidth = 800;
            screenHeight = 600;
            scene.Clear();
            coroutines.Clear();
            levels.Clear();
            Physics2D.Reset();
            Input.buttons.Clear();
            Input.anyKeyDown = false;
            Application.pending = null;
            now = 0;
        }

        // Keeps the GameObject of original and its children out of the scene, to be cloned by Instantiate.
        public static T Prefab<T>(T original) where T : Object {
            foreach (var part in original.Owner().Tree()) {
                scene.Remove(part);
            }
            return original;
        }

        public static List<T> All<T>() {
            return scene.Where(gameObject => !gameObject.destroyed).SelectMany(gameObject => gameObject.components.OfType<T>()).ToList();
        }

        public static void Run(float seconds) {
            for (var i = 0; i < Math.Round(seconds / step); i++) {
                Frame();
            }
        }

        // One frame: a fixed step (FixedUpdate, physics and its messages), Update, coroutines,
        // then what Destroy and Application.LoadLevel asked for.
        public static void Frame() {
            now += step;
            Update("FixedUpdate");
            Physics2D.Step();
            Update("Update");
            foreach (var (owner, routine, wake) in coroutines.FindAll(c => c.wake <= now + 1e-6)) {
                coroutines.Remove((owner, routine, wake));
                if (!owner.gameObject.destroyed) {
                    Resume(owner, routine);
                }
            }
            Sweep();
            var level = Application.pending;
            Application.pending = null;
            if (level != null) {
                Load(level);
            }
            Input.anyKeyDown = false;
        }

        // Destroys all but what DontDestroyOnLoad kept, then builds the level registered under name.
        public static void Load(string name) {
            foreach (var gameObject in scene.Where(gameObject => !gameObject.kept)) {
                gameObject.destroyed = true;
            }
            Sweep();
            levels[name]();
            Application.loadedLevelName = name;
        }

        static void Sweep() {
            scene.RemoveAll(gameObject => gameObject.destroyed);
            coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
        }

        // Start once before a behaviour's first update; disabled behaviours get neither.
        static void Update(string message) {
            var behaviours = All<Behaviour>().Where(behaviour => behaviour.enabled).ToList();
            foreach (var behaviour in behaviours.Where(behaviour => !behaviour.started)) {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(behaviour => behaviour.enabled && !behaviour.gameObject.destroyed)) {
                Call(behaviour, message);
            }
        }

        internal static void Send(GameObject gameObject, string message, object argument) {
            foreach (var behaviour in gameObject.components.OfType<Behaviour>().ToList()) {
                Call(behaviour, message, argument);
            }
        }

        // Messages are found by name, private ones too; one that returns IEnumerator runs as a coroutine.
        static void Call(Behaviour behaviour, string message, params object[] arguments) {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method?.Invoke(behaviour, arguments) is IEnumerator routine) {
                ((MonoBehaviour)behaviour).StartCoroutine(routine);
            }
        }

        // Runs a coroutine to its next yield: null or 0 waits a frame, WaitForSeconds waits game time.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
            if (routine.MoveNext()) {
                var seconds = (routine.Current as WaitForSeconds)?.seconds ?? 0;
                coroutines.Add((owner, routine, now + Math.Max(seconds, step)));
            }
        }
    }

    public static class Time {
        public static float time {
            get { return (float)Engine.now; }
        }

        public static float deltaTime {
            get { return Engine.step; }
        }
    }

    public static class Input {
        public static Vector3 mousePosition;
        public static bool anyKeyDown;
        public static readonly HashSet<string> buttons = new HashSet<string>();

        public static bool GetButton(string buttonName) {
            return buttons.Contains(buttonName);
        }
    }

    public static class Application {
        public static string loadedLevelName;
        internal static string pending;

        // The level is loaded at the end of the frame.
        public static void LoadLevel(string name) {
            pending = name;
        }
    }

    public static class Cursor {
        public static bool visible = true;
    }
}
