// Stand-in for the Unity engine: its player loop. Not a Unity type: the host example drives it (scenes,
// frames, clicks, keys, trigger contacts) and reads what it records (GUI passes, log lines).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public const float FrameTime = 0.02f;

        public struct Control
        {
            public string kind, text;

            public override string ToString() => "[" + kind + "] " + text;
        }

        public class Timer
        {
            public string method;
            public float at, repeat;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<string> buildOrder = new List<string>();
        public static readonly List<string> log = new List<string>();
        public static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        public static List<Control> lastPass = new List<Control>();
        public static string scene;
        public static bool quit;
        internal static bool building;
        internal static string pendingLevel;
        internal static int frame;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static List<Control> pass = new List<Control>();
        private static string clickLabel;
        private static int clickIndex, clickSeen;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Ends every object, kept ones too, and sets the clock and engine settings back.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToList())
                Destroy(o);
            log.Clear();
            lastPass = new List<Control>();
            scene = pendingLevel = null;
            quit = false;
            Time.time = 0;
            Time.timeScale = 1;
            AudioListener.pause = false;
        }

        /// <summary>Switches to a scene at once: objects not kept are destroyed, the scene is built with its own
        /// render settings (the defaults, as no scene sets any), Awake runs.</summary>
        public static void LoadScene(string name)
        {
            foreach (var o in objects.Where(o => !o.kept).ToList())
                Destroy(o);
            int first = objects.Count;
            scene = name;
            RenderSettings.skybox = null;
            RenderSettings.fogColor = default;
            building = true;
            scenes[name]();
            building = false;
            foreach (var script in objects.Skip(first).Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
                Send(script, "Awake");
        }

        /// <summary>
        /// Unity calls OnGUI several times a frame, once per GUI event, and also runs FixedUpdate.
        /// This loop calls OnGUI once over a fixed 0.02 s frame and has no FixedUpdate.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Time.time += FrameTime * Time.timeScale;
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (var script in Scripts().Where(s => s.started))
                if (Live(script))
                    Send(script, "Update");
            foreach (var script in Scripts())
            {
                foreach (var timer in script.invokes.ToList())
                    if (Time.time >= timer.at && script.invokes.Contains(timer))
                    {
                        if (timer.repeat < 0)
                            script.invokes.Remove(timer);
                        else
                            timer.at += timer.repeat;
                        Send(script, timer.method);
                    }
                foreach (var coroutine in script.coroutines.ToList())
                    if (coroutine.frame < frame && Time.time >= coroutine.resumeAt)
                        Step(script, coroutine);
            }
            pass = new List<Control>();
            foreach (var script in Scripts().Where(s => s.started))
                if (Live(script))
                    Send(script, "OnGUI");
            lastPass = pass;
            clickLabel = null;
            keysDown.Clear();
            if (pendingLevel != null)
            {
                LoadScene(pendingLevel);
                pendingLevel = null;
            }
        }

        /// <summary>Clicks, in the next GUI pass, the index-th control (from 1) that shows this label.</summary>
        public static void Click(string label, int index)
        {
            clickLabel = label;
            clickIndex = index;
            clickSeen = 0;
        }

        /// <summary>Trigger contact between two objects ("Enter", "Stay", "Exit"), sent to the scripts of both.</summary>
        public static void Contact(string kind, GameObject a, GameObject b)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var script in self.components.OfType<MonoBehaviour>().ToList())
                    Send(script, "OnTrigger" + kind, other.GetComponent<Collider>());
        }

        internal static bool Send(Component target, string method, object arg = null)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, method), out var info))
            {
                for (var t = type; t != null && info == null; t = t.BaseType)
                    info = t.GetMethod(method, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, method)] = info;
            }
            if (info == null)
                return false;
            try
            {
                info.Invoke(target, info.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException, type.Name + "." + method);
            }
            return true;
        }

        internal static void Step(MonoBehaviour script, Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    script.coroutines.Remove(coroutine);
                    return;
                }
            }
            catch (Exception e)
            {
                LogException(e, script.GetType().Name + " coroutine");
                script.coroutines.Remove(coroutine);
                return;
            }
            coroutine.frame = frame;
            // Any yielded value other than WaitForSeconds, such as a nested Coroutine, waits a
            // single frame here, where Unity waits for it to finish.
            coroutine.resumeAt = Time.time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
        }

        internal static string Draw(string kind, string text, GUIStyle style)
        {
            string label = string.IsNullOrEmpty(text) ? style?.name ?? kind.TrimEnd('*') : text;
            pass.Add(new Control { kind = kind, text = label });
            return label;
        }

        internal static bool Clicked(string label)
        {
            if (label != clickLabel || ++clickSeen != clickIndex)
                return false;
            clickLabel = null;
            return true;
        }

        internal static void LogException(Exception e, string where) =>
            log.Add("error: " + e.GetType().Name + ": " + e.Message + " (" + where + ")");

        private static bool Live(MonoBehaviour script) => !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;

        private static List<MonoBehaviour> Scripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();

        private static void Destroy(GameObject o)
        {
            o.destroyed = true;
            o.transform.destroyed = true;
            foreach (var component in o.components)
                component.destroyed = true;
            objects.Remove(o);
        }
    }
}
