// Stand-in for Unity: the engine's frame loop, time, input set from outside, scene loading and quitting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// Runs the scene one frame at a time as the engine does: Awake, Start, FixedUpdate, the physics
    /// step, Update, coroutines, LateUpdate. The program that plays the game builds each scene.
    /// </summary>
    public static class Engine {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static Action<string> sceneBuilder;
        public static string sceneName;
        internal static string pendingScene;
        private static float _time;
        private static readonly HashSet<MonoBehaviour> _awoken = new HashSet<MonoBehaviour>(), _started = new HashSet<MonoBehaviour>();
        private static List<(MonoBehaviour owner, IEnumerator routine, float resume)> _coroutines = new List<(MonoBehaviour, IEnumerator, float)>();

        public static void LoadScene(string name) {
            objects.Clear();
            _awoken.Clear();
            _started.Clear();
            _coroutines.Clear();
            Physics2D.Clear();
            sceneName = name;
            sceneBuilder(name);
            AwakeAndStart();
        }

        public static void Frame() {
            AwakeAndStart();
            foreach (MonoBehaviour b in Behaviours()) Call(b, "FixedUpdate");
            Physics2D.Step();
            foreach (MonoBehaviour b in Behaviours()) Call(b, "Update");
            _time += Time.deltaTime;
            List<(MonoBehaviour owner, IEnumerator routine, float resume)> waiting = _coroutines;
            _coroutines = waiting.Where(c => c.resume > _time + 1e-4f).ToList();
            foreach (var c in waiting.Where(c => c.resume <= _time + 1e-4f)) StartCoroutine(c.owner, c.routine);
            foreach (MonoBehaviour b in Behaviours()) Call(b, "LateUpdate");
            Input.EndFrame();
            if (pendingScene != null) {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        /// <summary>Calls Awake, then Start, on the scripts that have not had them yet.</summary>
        private static void AwakeAndStart() {
            foreach (MonoBehaviour b in Behaviours()) if (_awoken.Add(b)) Call(b, "Awake");
            foreach (MonoBehaviour b in Behaviours()) if (_started.Add(b)) Call(b, "Start");
        }

        /// <summary>Runs a coroutine up to its next yield.</summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            if (routine.MoveNext()) _coroutines.Add((owner, routine, _time + (routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime)));
        }

        internal static void StopAllCoroutines(MonoBehaviour owner) => _coroutines.RemoveAll(c => c.owner == owner);

        /// <summary>Sends a message to every script on the object, private methods too.</summary>
        internal static void Send(GameObject target, string message, object argument) {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList()) Call(b, message, argument);
        }

        private static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        private static void Call(MonoBehaviour target, string method, object argument = null) {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || !target.gameObject.activeSelf) return;
            try {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { argument });
            } catch (TargetInvocationException e) {
                // The engine logs an exception in a script and goes on with the frame.
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public static class Time {
        /// <summary>One fixed frame time, which is also the fixed step: one FixedUpdate a frame.</summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode { G }

    public static class Input {
        public static Vector3 mousePosition;
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        private static readonly HashSet<string> _down = new HashSet<string>();

        public static float GetAxisRaw(string axisName) => _axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButtonDown(string buttonName) => _down.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key.ToString());
        public static bool GetMouseButtonDown(int button) => _down.Contains("Mouse" + button);

        /// <summary>Holds an axis at a value until it is set again.</summary>
        public static void SetAxis(string axisName, float value) => _axes[axisName] = value;

        /// <summary>Presses a button or key ("Jump", "Fire1", "G") for the next frame.</summary>
        public static void Press(string name) => _down.Add(name);

        internal static void EndFrame() => _down.Clear();
    }

    public static class Application {
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>Names the scene to load; it is built at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
