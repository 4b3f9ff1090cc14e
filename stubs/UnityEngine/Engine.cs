// Stand-in for the Unity player loop and its static services (Time, Input, Application, Screen,
// Debug, Resources). The host (example/, tests/) builds the scene, sets the input of each frame and
// calls Engine.Frame; Engine.Quit and Engine.Clear end and reset the application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        public static int frameCount { get; private set; }

        // One frame: Awake for what became active, Start before the first Update, Update, tweens,
        // coroutines, then the destroys of the frame.
        public static void Frame(float seconds)
        {
            // Frames here run only Awake, Start, Update, tweens and coroutines, while Unity also
            // calls FixedUpdate, LateUpdate, OnEnable and OnDisable.
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.elapsed += Time.deltaTime;
            foreach (var c in Behaviours().Where(c => !c.awoken)) Awake(c);
            // Start runs here even on a component whose enabled is false, whereas Unity waits
            // until the script is first enabled.
            foreach (var c in Behaviours().Where(c => !c.started))
            {
                c.started = true;
                Call(c, "Start");
            }
            foreach (var c in Behaviours().Where(c => c.started))
                if (Alive(c)) Call(c, "Update");
            EZAnimator.instance.Tick();
            foreach (var routine in coroutines.ToList())
            {
                if (routine.done) continue;
                // A disabled owner ends its coroutines here for good. In Unity, setting enabled to
                // false leaves them running, and only deactivation or destroy stops them.
                if (!Alive(routine.owner)) routine.done = true;
                else if (routine.resumeAt < 0 ? frameCount > routine.frame : Time.elapsed >= routine.resumeAt - 1e-4)
                    routine.done = !Step(routine);
            }
            coroutines.RemoveAll(r => r.done);
            foreach (var obj in toDestroy.ToList()) Remove(obj);
            toDestroy.Clear();
        }

        public static void Quit()
        {
            foreach (var c in objects.ToList().SelectMany(o => o.components.ToList()).OfType<MonoBehaviour>())
                Call(c, "OnApplicationQuit");
        }

        // Clears the scene and the engine's state, so that a new scene starts afresh.
        public static void Clear()
        {
            objects.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            EZAnimator.instance.Clear();
            GooglePlayGames.PlayGamesPlatform.Reset();
            Time.timeScale = 1f;
            Time.elapsed = 0;
            Input.Clear();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        static bool Alive(MonoBehaviour c)
        {
            return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;
        }

        internal static void AwakeTree(GameObject root)
        {
            if (!root.activeInHierarchy) return;
            foreach (var c in root.components.ToList().OfType<MonoBehaviour>()) if (!c.awoken) Awake(c);
            foreach (var child in root.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        static void Awake(MonoBehaviour c)
        {
            c.awoken = true;
            Call(c, "Awake");
        }

        // Life-cycle methods are found by name on the class and its base classes, private or public.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = found;
            }
            return found;
        }

        static void Call(MonoBehaviour c, string name)
        {
            var method = FindMethod(c.GetType(), name);
            if (method == null) return;
            try { method.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        // Runs to the first yield at once.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            var routine = new Coroutine { owner = owner, body = body, name = name };
            if (Step(routine)) coroutines.Add(routine);
            return routine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            foreach (var routine in coroutines.Where(r => r.owner == owner && r.name == name)) routine.done = true;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var routine in coroutines.Where(r => r.owner == owner)) routine.done = true;
        }

        static bool Step(Coroutine routine)
        {
            try
            {
                if (!routine.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            // Any other yield, a Coroutine included, resumes on the next frame here. Unity makes a
            // yielded Coroutine wait for that coroutine to finish.
            var wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = wait == null ? -1 : Time.elapsed + wait.seconds;
            routine.frame = frameCount;
            return true;
        }

        static void Remove(Object obj)
        {
            if (obj.destroyed) return;
            // No OnDisable or OnDestroy runs on removal, unlike Unity.
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (var c in go.components) c.destroyed = true;
                foreach (var child in go.transform.children.ToList()) Remove(child.gameObject);
                go.transform.parent = null;
                objects.Remove(go);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal string name;
        internal double resumeAt;
        internal int frame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        internal static double elapsed;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float time { get { return (float)elapsed; } }
    }

    public enum RuntimePlatform { LinuxEditor, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxEditor;
        public static bool isEditor { get; set; } = true;
        public static string persistentDataPath { get; set; } = string.Empty;
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed defaults the host may set, whereas Unity reports the real screen size.
        /// </summary>
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { Space, Comma, Period, E, K, L, M, N, P, Q, Y, UpArrow, DownArrow, RightArrow, LeftArrow }

    // The host sets the state of each frame: the touches, the mouse and the keys going down.
    public static class Input
    {
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static bool mouseDown, mouseHeld, mouseUp;

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// Only button 0 is tracked here, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static void Clear()
        {
            touches.Clear();
            keysDown.Clear();
            mouseDown = mouseHeld = mouseUp = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // Reads Resources/<path>.<any extension> beside the build output.
    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(full);
            // Types other than TextAsset give null here, whereas Unity also loads clips, prefabs,
            // textures and other assets.
            if (type != typeof(TextAsset) || !Directory.Exists(folder)) return null;
            string file = Directory.GetFiles(folder, Path.GetFileName(full) + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }

        /// <summary>
        /// Does nothing here, whereas Unity unloads unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
