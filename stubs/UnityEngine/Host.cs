// Stand-in for the Unity engine: the host's own calls (scenes, assets, settings, input, frames)
// in Host, and the engine services the scripts call: Time, Input, PlayerPrefs, Debug,
// Application, Resources, WaitForSeconds and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// What the Unity editor and player do for a game: the host registers scenes and assets, sets
    /// each frame's input and runs frames.
    /// </summary>
    public static class Host
    {
        internal class Timer
        {
            public readonly MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float due;
            public int frame;
            public bool stopped;

            public Timer(MonoBehaviour owner, float delay)
            {
                this.owner = owner;
                due = now + delay;
                frame = frameCount;
            }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<string> scenePaths = new List<string>();
        private static readonly List<Action> builders = new List<Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        internal static readonly bool[] lastButtons = new bool[3];
        internal static int activeScene, pendingScene = -1;
        private static bool loading, assetMode;
        internal static Timer running;
        private static float now;
        private static int frameCount;

        /// <summary>The objects of the loaded scene, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;
        /// <summary>Layer names by layer number.</summary>
        public static string[] Layers = { "Default" };
        public static float ScreenWidth = 1280, ScreenHeight = 720;
        /// <summary>Keys and mouse buttons held in the next frame, the mouse position, and this frame's mouse movement and wheel.</summary>
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static readonly bool[] Buttons = new bool[3];
        public static Vector3 MousePosition, MouseDelta;
        public static float Wheel;
        /// <summary>Set once the game calls Application.Quit.</summary>
        public static bool Quit;

        /// <summary>
        /// Forgets every scene, asset, saved value, timer and input, as at a fresh start.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Remove(go);
            }
            scenePaths.Clear();
            builders.Clear();
            assets.Clear();
            timers.Clear();
            destroyQueue.Clear();
            Physics.touching.Clear();
            PlayerPrefs.file = null;
            PlayerPrefs.values.Clear();
            Keys.Clear();
            lastKeys.Clear();
            Array.Clear(Buttons);
            Array.Clear(lastButtons);
            MouseDelta = MousePosition = Vector3.zero;
            Wheel = 0;
            Quit = false;
            pendingScene = -1;
            Time.timeScale = 1;
            Physics.gravity = new Vector3(0, -9.81f, 0);
        }

        /// <summary>
        /// Adds the next build scene: its path and the builder that makes its objects.
        /// </summary>
        public static void AddScene(string path, Action build)
        {
            scenePaths.Add(path);
            builders.Add(build);
        }

        /// <summary>
        /// Objects made in build are assets: in no scene, without messages, kept across loads.
        /// </summary>
        public static void MakeAssets(Action build)
        {
            assetMode = true;
            try
            {
                build();
            }
            finally
            {
                assetMode = false;
            }
        }

        /// <summary>
        /// Registers an asset for Resources.Load under name.
        /// </summary>
        public static void AddResource(string name, Object asset) => assets[name] = asset;

        /// <summary>
        /// Keeps PlayerPrefs in this text file, reading what it already holds.
        /// </summary>
        public static void UsePrefsFile(string path) => PlayerPrefs.Load(path);

        /// <summary>
        /// Destroys the loaded scene, builds scene index and wakes its objects in build order.
        /// </summary>
        public static void Load(int index)
        {
            foreach (GameObject go in objects.ToArray())
            {
                Remove(go);
            }
            activeScene = index;
            loading = true;
            try
            {
                builders[index]();
            }
            finally
            {
                loading = false;
            }
            // The stub prints this line on every scene load; Unity prints nothing here.
            Console.WriteLine($"scene {index} loaded");
            foreach (GameObject go in objects.ToArray())
            {
                Wake(go, false);
            }
        }

        /// <summary>
        /// One frame: Start, FixedUpdate, physics, Update, timers, LateUpdate, destroys, then a
        /// requested scene load.
        /// </summary>
        public static void Frame(float seconds = 1f / 60)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            Send("Start");
            // FixedUpdate runs exactly once per frame, with the frame's scaled deltaTime. Unity
            // instead runs it on a fixed timestep, zero or several times per frame.
            Send("FixedUpdate");
            Physics.Step(Time.deltaTime);
            Send("Update");
            foreach (Timer timer in timers.ToArray())
            {
                if (timer.owner == null || timer.stopped)
                {
                    timers.Remove(timer);
                }
                else if (now >= timer.due && frameCount > timer.frame)
                {
                    timers.Remove(timer);
                    if (timer.method != null)
                    {
                        Call(timer.owner, timer.method);
                    }
                    else
                    {
                        Step(timer);
                    }
                }
            }
            Send("LateUpdate");
            foreach (Object obj in destroyQueue.ToArray())
            {
                Remove(obj);
            }
            destroyQueue.Clear();
            lastKeys.Clear();
            lastKeys.UnionWith(Keys);
            Buttons.CopyTo(lastButtons, 0);
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                Load(index);
            }
        }

        internal static void Register(GameObject go)
        {
            if (assetMode)
            {
                go.asset = true;
            }
            else
            {
                objects.Add(go);
            }
        }

        /// <summary>
        /// Awake for behaviours not yet woken on an active object of a scene, now or, while a scene
        /// is built, after it.
        /// </summary>
        internal static void Wake(GameObject go, bool children)
        {
            if (loading || go.asset || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray())
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            for (int i = 0; children && i < go.transform.children.Count; i++)
            {
                Wake(go.transform.children[i].gameObject, true);
            }
        }

        /// <summary>
        /// Copies original's hierarchy with its components' fields; references into the copy point
        /// at the copies.
        /// </summary>
        internal static GameObject Copy(GameObject original, Transform parent, bool wake = true)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            foreach (Component component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            copy.transform.SetParent(parent);
            if (wake)
            {
                Wake(copy, true);
            }
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)component.Clone();
                clone.destroyed = false;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = behaviour.started = false;
                }
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        private static void Remove(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Remove(child.gameObject);
                }
                go.transform.SetParent(null);
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
                objects.Remove(go);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Sends a message to every enabled behaviour on an active object of the scene.
        /// </summary>
        private static void Send(string message)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!go.activeInHierarchy || !behaviour.enabled || !behaviour.awoken || behaviour.destroyed)
                    {
                        continue;
                    }
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                    }
                    if (message != "Start")
                    {
                        Call(behaviour, message);
                    }
                }
            }
        }

        /// <summary>
        /// Sends a trigger message with the other collider to the behaviours of an object.
        /// </summary>
        internal static void Send(GameObject go, string message, Collider other)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (go.activeInHierarchy && behaviour.enabled && !behaviour.destroyed)
                {
                    Call(behaviour, message, other);
                }
            }
        }

        /// <summary>
        /// Calls the instance method of that name, private ones too, if the behaviour has it.
        /// </summary>
        internal static object Call(MonoBehaviour behaviour, string name, Collider other = null)
        {
            Type[] types = other == null ? Type.EmptyTypes : new[] { typeof(Collider) };
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                if (method != null)
                {
                    try
                    {
                        return method.Invoke(behaviour, other == null ? null : new object[] { other });
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
            return null;
        }

        internal static void Step(Timer timer)
        {
            Timer outer = running;
            running = timer;
            bool more = timer.routine.MoveNext();
            running = outer;
            if (more && !timer.stopped)
            {
                // Any yielded value other than WaitForSeconds, including a nested IEnumerator,
                // resumes the routine on the next frame. Unity instead waits for a yielded nested
                // coroutine to finish.
                timer.due = now + (timer.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
                timer.frame = frameCount;
                timers.Add(timer);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>The frame's time times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        /// <summary>
        /// These members use the enum's default numbering from zero. Unity's KeyCode members have
        /// their own fixed values, so numeric casts do not match Unity.
        /// </summary>
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Escape, LeftShift
    }

    public static class Input
    {
        public static Vector3 mousePosition => Host.MousePosition;
        public static bool GetKey(KeyCode key) => Host.Keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Host.Keys.Contains(key) && !Host.lastKeys.Contains(key);
        public static bool GetMouseButton(int button) => Host.Buttons[button];
        public static bool GetMouseButtonDown(int button) => Host.Buttons[button] && !Host.lastButtons[button];

        /// <summary>
        /// Keyboard axes come only from the letter keys and jump straight to -1, 0 or 1, and an
        /// unknown axis name gives 0. Unity smooths keyboard axes, also reads the arrow keys, and
        /// throws ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axisName switch
        {
            "Horizontal" => (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0),
            "Vertical" => (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0),
            "Mouse X" => Host.MouseDelta.x,
            "Mouse Y" => Host.MouseDelta.y,
            "Mouse ScrollWheel" => Host.Wheel,
            _ => 0
        };
    }

    /// <summary>
    /// Int and float values, kept in the host's text file when it names one.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string file;

        public static int GetInt(string key) => values.TryGetValue(key, out object value) && value is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out object value) && value is float f ? f : 0;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) => Save(() => values[key] = value);
        public static void SetFloat(string key, float value) => Save(() => values[key] = value);
        public static void DeleteKey(string key) => Save(() => values.Remove(key));
        public static void DeleteAll() => Save(values.Clear);

        /// <summary>
        /// Every change rewrites the whole file at once. Unity writes saved values on
        /// PlayerPrefs.Save or when the application quits, and this stub has no public Save.
        /// </summary>
        private static void Save(Action change)
        {
            change();
            if (file != null)
            {
                File.WriteAllLines(file, values.Select(v => v.Key + "=" + (v.Value is int ? "i:" : "f:") + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
            }
        }

        internal static void Load(string path)
        {
            file = path;
            values.Clear();
            foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                int at = line.LastIndexOf('=');
                string text = line.Substring(at + 3);
                values[line.Substring(0, at)] = line[at + 1] == 'i' ? (object)int.Parse(text, CultureInfo.InvariantCulture) : float.Parse(text, CultureInfo.InvariantCulture);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Warnings go to standard output like ordinary messages, with nothing to mark them, unlike
        /// Unity, which logs them as warnings.
        /// </summary>
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// This only sets the host's flag, and frames keep running. A Unity player quits instead.
        /// </summary>
        public static void Quit() => Host.Quit = true;
    }

    public static class Resources
    {
        /// <summary>
        /// The asset the host registered under path, else null.
        /// </summary>
        public static T Load<T>(string path) where T : Object => Host.assets.TryGetValue(path, out Object asset) ? asset as T : null;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Host.scenePaths.Count;
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.activeScene };

        /// <summary>
        /// Loads build scene sceneBuildIndex at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
        /// <summary>
        /// This returns nothing and loads at the end of the frame, just as LoadScene does. Unity
        /// instead returns an AsyncOperation and loads in the background.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex) => Host.scenePaths[buildIndex];
    }
}
