// Stand-in for the Unity engine: the player loop, scenes, time, input, the log and the GUI record.
// There is no renderer and no window: the start reads what is drawn and prints it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's player loop, driven by the start one frame at a time.
    /// </summary>
    public static class PlayerLoop
    {
        /// <summary>
        /// Steps a scene one frame at a time from shared static lists: a scene load queued by
        /// LoadScene, then Start, Update, coroutine steps, OnGUI and due delayed destroys, each
        /// pass over a copy so calls may add or remove objects mid-frame.
        /// </summary>
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<Component> building;
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
        internal static string loading;
        internal static float time;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<(Object obj, float when)> doomed = new List<(Object, float)>();

        /// <summary>The name of the loaded scene.</summary>
        public static string scene { get; private set; }
        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;
        /// <summary>The GUI boxes drawn in the last frame.</summary>
        public static readonly List<(Rect rect, string text)> boxes = new List<(Rect, string)>();

        public static void Register(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        /// <summary>Every active sprite, text, image and button of the loaded scene, in the order made.</summary>
        public static IEnumerable<Component> Drawn()
        {
            return components.FindAll(c => c.gameObject.activeInHierarchy && (c is SpriteRenderer || c is UI.Text || c is UI.Image || c is UI.Button));
        }

        /// <summary>Runs one frame with these keys held.</summary>
        public static void RunFrame(params KeyCode[] keys)
        {
            if (loading != null)
            {
                Load();
            }
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
            foreach (Component c in components.ToArray())
            {
                if (!c.started && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
            foreach (Component c in components.ToArray())
            {
                if (Live(c))
                {
                    Call(c, "Update");
                }
            }
            foreach (var co in coroutines.ToArray())
            {
                if (coroutines.Contains(co) && Live(co.owner))
                {
                    Step(co.routine);
                }
            }
            boxes.Clear();
            foreach (Component c in components.ToArray())
            {
                if (Live(c))
                {
                    // OnGUI runs once per frame here, while Unity may call it several times a
                    // frame, once per GUI event.
                    Call(c, "OnGUI");
                }
            }
            time += Time.deltaTime;
            foreach (var d in doomed.ToArray())
            {
                if (d.when < time)
                {
                    doomed.Remove(d);
                    Remove(d.obj);
                }
            }
            Time.frameCount++;
        }

        static bool Live(Component c)
        {
            return c.started && !c.destroyed && c.gameObject.activeInHierarchy;
        }

        /// <summary>Destroys the old scene, runs the new one's builder, then Awake on all it made.</summary>
        static void Load()
        {
            objects.ForEach(o => o.destroyed = true);
            components.ForEach(c => c.destroyed = true);
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            doomed.Clear();
            scene = loading;
            loading = null;
            building = new List<Component>();
            builders[scene]();
            List<Component> made = building;
            building = null;
            made.ForEach(Awake);
        }

        /// <summary>
        /// Awake is called for every new component, active or not, either after the scene builder
        /// finishes or at once; Unity calls Awake only once the GameObject is active.
        /// </summary>
        internal static void Awake(Component c)
        {
            if (building != null)
            {
                building.Add(c);
            }
            else
            {
                Call(c, "Awake");
            }
        }

        internal static void Step(IEnumerator routine)
        {
            bool more = false;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            if (!more)
            {
                coroutines.RemoveAll(c => c.routine == routine);
            }
        }

        /// <summary>
        /// Destroying here calls no OnDisable or OnDestroy, which Unity would call on the destroyed
        /// components.
        /// </summary>
        static void Remove(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            obj.destroyed = true;
            if (obj is Component part)
            {
                part.gameObject.components.Remove(part);
                components.Remove(part);
                return;
            }
            var o = (GameObject)obj;
            o.transform.parentTransform?.children.Remove(o.transform);
            foreach (Transform child in o.transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
            foreach (Component c in o.components)
            {
                c.destroyed = true;
                components.Remove(c);
            }
            objects.Remove(o);
        }

        /// <summary>Calls Awake, Start, Update or OnGUI as declared on the most derived class; an exception is logged.</summary>
        static void Call(Component c, string name)
        {
            if (!methods.TryGetValue((c.GetType(), name), out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != typeof(Component); t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(c.GetType(), name)] = m;
            }
            try
            {
                m?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // Fixed at 1/60 s, so every frame advances time by the same step; Unity measures the
            // real frame time.
            get { return 1f / 60f; }
        }

        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        Space,
        UpArrow,
        Escape,
        T,
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return PlayerLoop.held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return PlayerLoop.held.Contains(key) && !PlayerLoop.heldBefore.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            PlayerLoop.quit = true;
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Always 1920 here; Unity reports the actual screen or window width.
            get { return 1920; }
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class GUI
    {
        public static void Box(Rect position, string text)
        {
            PlayerLoop.boxes.Add((position, text));
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the top of the next frame.</summary>
        public static void LoadScene(string sceneName)
        {
            PlayerLoop.loading = sceneName;
        }
    }
}
