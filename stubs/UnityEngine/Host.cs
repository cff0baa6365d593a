// Stand-in for the Unity player's host side: the scene's lifetime and the frame loop (Start, physics
// triggers, Update, tweens, coroutines and invokes, LateUpdate, end of frame), with the calls a host
// makes: step frames, press the mouse and keys, click buttons, drag scroll views, pause the app.
// For example/ and the tests only; the game's scripts never call it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>Every log line of the current scene.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>Print log lines to the console as they come.</summary>
        public static bool Echo = true;

        /// <summary>Exceptions thrown by scripts and logged since the scene started.</summary>
        public static int ExceptionCount;

        /// <summary>Raised once a frame after the behaviours' Update: DOTween runs its tweens here.</summary>
        public static event Action TweenUpdate;

        /// <summary>Raised when a new scene starts: stand-ins drop their state.</summary>
        public static event Action SceneReset;

        internal struct Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float at;
        }

        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Collider> colliders = new List<Collider>();
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static readonly List<(Action action, float at)> posted = new List<(Action, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static bool loading;
        private static bool mouseDownNext, mouseUpNext;
        private static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();

        /// <summary>Starts a new, empty scene: prefs from the given file (null: in memory), seeded random, the device's language.</summary>
        public static void NewScene(string prefsPath, int seed, SystemLanguage language)
        {
            foreach (GameObject root in roots.ToArray())
                root.MarkDestroyed();
            roots.Clear();
            behaviours.Clear();
            colliders.Clear();
            touching.Clear();
            coroutines.Clear();
            invokes.Clear();
            posted.Clear();
            Log.Clear();
            ExceptionCount = 0;
            Time.Reset();
            Input.Reset();
            mouseDownNext = mouseUpNext = false;
            keysNext.Clear();
            PlayerPrefs.Load(prefsPath);
            Random.InitState(seed);
            Application.systemLanguage = language;
            AudioListener.volume = 1f;
            if (SceneReset != null)
                SceneReset();
        }

        /// <summary>Builds the scene, then wakes its active objects in order (Awake, OnEnable), as a scene load does.</summary>
        public static void LoadScene(Action build)
        {
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject root in roots.ToArray())
            {
                if (root.activeInHierarchy)
                    ActivationChanged(root, true);
            }
        }

        /// <summary>Runs one frame of 1/60 s game time.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            Input.BeginFrame(mouseDownNext, mouseUpNext, keysNext);
            mouseDownNext = mouseUpNext = false;
            keysNext.Clear();

            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Physics.Triggers(colliders, touching);
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && !b.destroyed && b.isActiveAndEnabled)
                    Send(b, "Update");
            }
            Guard(TweenUpdate);
            foreach ((Action action, float at) post in posted.ToArray())
            {
                if (Time.unscaledTime >= post.at)
                {
                    posted.Remove(post);
                    Guard(post.action);
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Ready)
                    c.Advance();
            }
            foreach (Invocation inv in invokes.ToArray())
            {
                if (Time.time >= inv.at)
                {
                    invokes.Remove(inv);
                    if (!inv.target.destroyed)
                        Call(inv.target, inv.method);
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && !b.destroyed && b.isActiveAndEnabled)
                    Send(b, "LateUpdate");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.endOfFrame && !c.done)
                    c.Advance();
            }
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
        }

        /// <summary>Runs frames until the given game time has passed.</summary>
        public static void Wait(float seconds)
        {
            int frames = Mathf.CeilToInt(seconds / FrameTime - 0.001f);
            for (int i = 0; i < frames; i++)
                Step();
        }

        /// <summary>Mouse button 0 goes down at the next frame.</summary>
        public static void MouseDown() { mouseDownNext = true; }

        /// <summary>Mouse button 0 comes up at the next frame.</summary>
        public static void MouseUp() { mouseUpNext = true; }

        /// <summary>The key is pressed at the next frame.</summary>
        public static void PressKey(KeyCode key) { keysNext.Add(key); }

        /// <summary>Clicks the Button on the screen whose GameObject has that name (else whose label says it), if it can be clicked.</summary>
        public static bool Click(string name)
        {
            List<Button> buttons = new List<Button>();
            foreach (GameObject root in roots.ToArray())
                buttons.AddRange(root.GetComponentsInChildren<Button>());
            Button button = buttons.Find(b => b.name == name && Clickable(b));
            if (button == null)
                button = buttons.Find(b => Array.Exists(b.GetComponentsInChildren<Text>(), t => t.text == name) && Clickable(b));
            if (button == null)
                return false;
            Guard(button.onClick.Invoke);
            return true;
        }

        /// <summary>On the screen: the canvas spans Screen.width by Screen.height around the origin.</summary>
        public static bool OnScreen(Component c)
        {
            Vector3 p = c.transform.position;
            return Mathf.Abs(p.x) <= Screen.width / 2f && Mathf.Abs(p.y) <= Screen.height / 2f;
        }

        /// <summary>Enabled, interactable and on the screen.</summary>
        private static bool Clickable(Button b)
        {
            return b.enabled && b.IsInteractable() && OnScreen(b);
        }

        /// <summary>Drags the active ScrollRect of that name by dx along its content's x axis.</summary>
        public static bool Drag(string name, float dx)
        {
            foreach (GameObject go in FindAll(name))
            {
                ScrollRect scroll = go.GetComponent<ScrollRect>();
                if (scroll != null && go.activeInHierarchy && scroll.enabled)
                {
                    Guard(() => scroll.Drag(new Vector2(dx, 0f)));
                    return true;
                }
            }
            return false;
        }

        /// <summary>The app leaves (true) or comes back (false): OnApplicationPause to every active behaviour.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.awoken && !b.destroyed && b.isActiveAndEnabled)
                    Send(b, "OnApplicationPause", paused);
            }
        }

        /// <summary>Runs the action on the next frame, or once the delay (real time) has passed, as a service's answer arrives.</summary>
        public static void Post(Action action, float delay = 0f) { posted.Add((action, Time.unscaledTime + delay)); }

        /// <summary>The first GameObject of that name, active ones first.</summary>
        public static GameObject Find(string name)
        {
            GameObject inactive = null;
            foreach (GameObject go in FindAll(name))
            {
                if (go.activeInHierarchy)
                    return go;
                if (inactive == null)
                    inactive = go;
            }
            return inactive;
        }

        /// <summary>The scene's root objects, in order.</summary>
        public static GameObject[] Roots { get { return roots.ToArray(); } }

        internal static List<GameObject> FindAll(string name)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in roots.ToArray())
                Collect(root.transform, name, found);
            return found;
        }

        private static void Collect(Transform t, string name, List<GameObject> found)
        {
            if (t.gameObject.name == name)
                found.Add(t.gameObject);
            foreach (Transform child in t.children)
                Collect(child, name, found);
        }

        internal static void AddRoot(GameObject go) { roots.Add(go); }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
                behaviours.Add(mb);
            else if (c is Collider col)
                colliders.Add(col);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (loading)
                return;
            if (nowActive)
                Activate(go);
            else
                Deactivate(go);
        }

        private static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
                    Wake(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject);
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && mb.enabled)
                    Disable(mb);
                else if (c is MonoBehaviour stopped)
                    stopped.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                    Deactivate(child.gameObject);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (loading)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Serializer.Normalize(mb);
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                Send(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            Send(mb, "OnDisable");
        }

        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo method = FindMessage(target.GetType(), message, args.Length);
            if (method == null)
                return;
            try
            {
                method.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static void Call(MonoBehaviour target, string method)
        {
            if (FindMessage(target.GetType(), method, 0) == null)
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
            else
                Send(target, method);
        }

        private static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            if (messages.TryGetValue((type, message), out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            messages[(type, message)] = found;
            return found;
        }

        private static void Guard(Action action)
        {
            if (action == null)
                return;
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
