// Stand-in for the Unity player loop: one static world driven by the host (tests, the example) frame by frame,
// with a fixed step of virtual time, Unity's message order, coroutines and scenes registered by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Virtual seconds one frame lasts.</summary>
        public static float step = 0.02f;
        public static string openedURL;
        public static bool quit;
        /// <summary>Exceptions thrown by the project's code; Unity logs them and goes on.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Task> requests = new List<Task>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<string> shaders = new HashSet<string>();
        internal static string activeScene = "";
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Tuple<string, bool, AsyncOperation>> loads = new List<Tuple<string, bool, AsyncOperation>>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> messages = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static readonly List<Component> deferred = new List<Component>();
        static int building;

        /// <summary>Clears the world: every object, coroutine, tween, scene, key and clock starts afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            foreach (var list in new IList[] { objects, coroutines, toStart, toDestroy, requests, nextFrame, errors, deferred, loads })
                list.Clear();
            keys.Clear();
            shaders.Clear();
            scenes.Clear();
            LeanTween.tweens.Clear();
            activeScene = "";
            openedURL = null;
            quit = false;
            building = 0;
            Time.Reset();
            Debug.isDebugBuild = true;
            Advertisements.Advertisement.result = Advertisements.ShowResult.Skipped;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterShader(string name) { shaders.Add(name); }
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

        /// <summary>Runs the code that creates objects as a scene load does: Awake and OnEnable wait until all exist.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            Component[] waiting = deferred.ToArray();
            deferred.Clear();
            foreach (Component c in waiting) Awaken(c);
        }

        /// <summary>Marks the object as a prefab asset: out of the scene; Instantiate makes live copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isAsset = true;
            return go;
        }

        public static void Frame()
        {
            requests.RemoveAll(t => t.IsCompleted);
            if (requests.Count > 0) Task.WaitAny(requests.ToArray(), 20);
            Time.Advance(step);
            foreach (Action a in nextFrame.ToArray()) { nextFrame.Remove(a); Guard(a); }
            foreach (MonoBehaviour mb in toStart.ToArray())
            {
                if (mb.destroyed) toStart.Remove(mb);
                else if (mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    toStart.Remove(mb);
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                {
                    // Physics steps here once a frame, by that frame's deltaTime, between the
                    // Update calls of the object's components, unlike Unity, which runs physics on
                    // its own fixed timestep ahead of Update.
                    if (c is Rigidbody body) body.Step(Time.deltaTime);
                    // Update is the only per-frame message this stub sends; FixedUpdate and
                    // LateUpdate are never called, whereas Unity calls both.
                    if (c is MonoBehaviour mb && mb.started && mb.enabled && go.activeInHierarchy && !mb.destroyed) Send(mb, "Update");
                }
            coroutines.RemoveAll(co => co.done);
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.Ready()) co.Run();
            LeanTween.Update();
            EndOfFrame();
        }

        /// <summary>Runs frames until the condition holds; false when maxSeconds of virtual time pass first.</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds = 600f)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!done())
            {
                if (Time.unscaledTime > end) return false;
                Frame();
            }
            return true;
        }

        public static void RunFor(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - step / 2f) Frame();
        }

        /// <summary>
        /// A click: pointer down and up go to the first object, from the target up through its parents, that
        /// has handlers, with selectedObject set to the target; then the target's Button is clicked.
        /// </summary>
        public static void Click(GameObject target)
        {
            if (!target.activeInHierarchy) return;
            var data = new PointerEventData { selectedObject = target };
            foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(target)) Guard(() => h.OnPointerDown(data));
            foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(target)) Guard(() => h.OnPointerUp(data));
            Button button = target.GetComponent<Button>();
            if (button != null && button.enabled && button.interactable) Guard(button.onClick.Invoke);
        }

        static List<T> Handlers<T>(GameObject target)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                List<T> found = t.gameObject.components.OfType<T>().ToList();
                if (found.Count > 0) return found;
            }
            return new List<T>();
        }

        internal static AsyncOperation LoadScene(string name, bool additive)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation { progress = 0.9f };
            loads.Add(Tuple.Create(name, additive, op));
            return op;
        }

        static void EndOfFrame()
        {
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            foreach (var load in loads.ToArray())
            {
                loads.Remove(load);
                if (!load.Item2)
                {
                    foreach (GameObject go in objects.ToArray())
                        if (go.transform.parent == null && !go.keep && !go.isAsset) DestroyNow(go);
                    activeScene = load.Item1;
                }
                if (Debug.isDebugBuild) Debug.Log("Scene loaded: " + load.Item1);
                Build(scenes[load.Item1]);
                load.Item3.progress = 1f;
                load.Item3.isDone = true;
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    go.activeSelfField = false;
                    ActiveChanged(go, true);
                }
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
                    Send(c, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                foreach (Coroutine co in coroutines) if (co.owner == c) co.done = true;
            }
            else o.destroyed = true;
        }

        internal static void Awaken(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Awaken(c);
            foreach (Transform child in go.transform.children.ToArray()) Awaken(child.gameObject);
        }

        /// <summary>Awake, then OnEnable, once the component is on an active object (after the build when building).</summary>
        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.awoken || c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (building > 0)
            {
                deferred.Add(c);
                return;
            }
            b.awoken = true;
            if (b is MonoBehaviour mb) toStart.Add(mb);
            Send(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        /// <summary>Sends OnEnable/Awake or OnDisable through the part of the tree whose active state changed.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is Behaviour b)) continue;
                if (now && !b.awoken) Awaken(b);
                else if (b.awoken && b.enabled) Send(b, now ? "OnEnable" : "OnDisable");
                if (!now) foreach (Coroutine co in coroutines) if (co.owner == b) co.done = true;
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, wasActive);
        }

        /// <summary>Calls a message such as Awake or Update, declared at any access; an IEnumerator Start runs as a coroutine.</summary>
        internal static void Send(Component c, string message)
        {
            var key = Tuple.Create(c.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = c.GetType(); method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            if (method == null) return;
            Guard(() =>
            {
                object result = method.Invoke(c, null);
                if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
            });
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                errors.Add(e);
                Debug.LogException(e);
            }
        }
    }

    public static class Time
    {
        static double scaled, unscaled;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)scaled; } }
        public static float unscaledTime { get { return (float)unscaled; } }
        /// <summary>
        /// This stub gives virtual unscaled time, which moves only when Frame runs, unlike Unity,
        /// where realtimeSinceStartup follows the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaled; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            // Here deltaTime is always the host's fixed step times timeScale; in Unity it follows
            // the real frame time and is capped by Time.maximumDeltaTime.
            deltaTime = step * timeScale;
            unscaled += step;
            scaled += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            scaled = unscaled = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    /// <summary>A running routine: nested IEnumerators run inside it; other yields are waited on frame by frame.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        int yieldFrame;
        double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            if (owner.destroyed) return !(done = true);
            if (Time.frameCount <= yieldFrame) return false;
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= resumeAt;
                case WaitForSecondsRealtime _: return Time.unscaledTime >= resumeAt;
                case Coroutine co: return co.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal void Run()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved = false, failed = true;
                Host.Guard(() => { moved = top.MoveNext(); failed = false; });
                if (failed) done = true;
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingOn = current;
                yieldFrame = Time.frameCount;
                if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                if (current is WaitForSecondsRealtime r) resumeAt = Time.unscaledTime + r.seconds;
                return;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress;
        /// <summary>
        /// Nothing in this stub reads allowSceneActivation, so a scene load always completes at the
        /// end of the frame it was asked for; Unity holds the load at progress 0.9 with isDone
        /// false while the flag is false.
        /// </summary>
        public bool allowSceneActivation = true;
        public virtual bool isDone { get; internal set; }
    }
}
