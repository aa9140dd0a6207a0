// Stand-in for Unity's player loop (UnityEngine): not part of Unity's API. The host (start/) and the
// tests drive the frames with Step/Run and begin each test with Reset. It finds the messages (Awake,
// OnEnable, Start, Update, OnGUI once a frame, ...) by name on the most derived type at any
// visibility, runs coroutines and Invoke, and destroys objects at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal const double FrameTime = 1.0 / 60.0;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Exception> caught = new List<Exception>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool quitSent;
        internal static bool inFixedUpdate;
        static double fixedTime;

        /// Runs once a frame after Update (the tweens).
        internal static event System.Action Updated;

        /// Runs at the start of Reset (the stand-ins' own static state).
        internal static event System.Action Resetting;

        public static bool quitRequested { get; internal set; }

        /// Exceptions thrown by messages and coroutines since the last Reset; each was also logged.
        public static IReadOnlyList<Exception> exceptions { get { return caught; } }

        /// A new engine: no objects, an empty active scene, time zero.
        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            caught.Clear();
            quitRequested = quitSent = false;
            fixedTime = 0;
            Time.Reset();
            Application.targetFrameRate = -1;
            Input.Reset();
            Random.Reset(0);
            SceneManager.Reset();
            Resources.Reset();
        }

        /// Runs the frames of the given seconds of play, or until Application.Quit.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !quitRequested; i++) Step();
        }

        /// One frame.
        public static void Step()
        {
            SceneManager.Process();
            Time.Advance();
            // Each frame adds a fixed 1/60 s of scaled play to the fixed-step clock, however long
            // the frame really took; Unity uses the frame's measured time. For example, with
            // fixedDeltaTime 0.02 and timeScale 1, frame one holds 0.0167 and runs no FixedUpdate.
            // Frame two reaches 0.0333, runs one FixedUpdate and keeps 0.0133. Frame three reaches
            // 0.03, runs one more and keeps 0.01.
            fixedTime += FrameTime * Time.timeScale;
            inFixedUpdate = true;
            while (fixedTime >= Time.fixedDeltaTime - 1e-9)
            {
                fixedTime -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate", true);
            }
            inFixedUpdate = false;
            // Start runs after this frame's FixedUpdate calls, and those reach only started
            // scripts, so a new script's first FixedUpdate waits for a later frame; in Unity,
            // Start comes before the first FixedUpdate of the same frame.
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.live && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            Broadcast("Update", true);
            RunCoroutines(false);
            RunInvokes();
            Updated?.Invoke();
            Broadcast("LateUpdate", true);
            Broadcast("OnGUI", true);
            RunCoroutines(true);
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            Input.EndFrame();
            if (quitRequested && !quitSent)
            {
                quitSent = true;
                Broadcast("OnApplicationQuit", false);
            }
        }

        /// Calls a message on every script of the object, as the engine's physics calls
        /// OnTriggerEnter2D and the like.
        public static void Send(GameObject target, string message, params object[] args)
        {
            foreach (Component c in target.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, message, args);
            }
        }

        static void Broadcast(string message, bool startedOnly)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.live && (mb.started || !startedOnly) && !mb.destroyed) Call(mb, message);
            }
        }

        static MethodInfo FindMessage(Type type, string name)
        {
            lock (messages)
            {
                if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name) { found = m; break; }
                    }
                }
                messages[(type, name)] = found;
                return found;
            }
        }

        internal static void Call(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMessage(mb.GetType(), message);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == args.Length ? args : new object[m.GetParameters().Length]);
                // Any message that returns an IEnumerator, Update among them, is run as a
                // coroutine here, provided the object is active; Unity does this for Start and
                // event messages but rejects Update as a coroutine.
                if (result is IEnumerator routine && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e)
        {
            caught.Add(e);
            Debug.LogError(e.ToString());
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Track(MonoBehaviour mb) { behaviours.Add(mb); }

        internal static List<GameObject> Objects() { return objects; }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            mb.live = true;
            Call(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            mb.live = false;
            Call(mb, "OnDisable");
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                StopCoroutines(mb, co => true);
                if (mb.live) Disable(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        internal static void ScheduleDestroy(Object o)
        {
            if (!toDestroy.Contains(o)) toDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go) DestroyGameObject(go);
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (o is Component c) DestroyComponent(c, true);
            else o.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyGameObject(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c, false);
            go.transform.parentField?.children.Remove(go.transform);
            go.transform.parentField = null;
            go.destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c, bool detach)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.live) Disable(mb);
                StopCoroutines(mb, co => true);
                invokes.RemoveAll(inv => inv.owner == mb);
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            if (detach) c.gameObject.components.Remove(c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == owner && which(co)) Finish(co);
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                object wait = top.Current;
                if (wait is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = wait;
                co.yieldFrame = Time.frameCount;
                if (wait is WaitForSeconds scaled) co.resumeAt = Time.time + scaled.seconds;
                else if (wait is WaitForSecondsRealtime real) co.resumeAt = Time.unscaledTime + real.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.yieldFrame) return false;
            switch (co.waitingOn)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt - 1e-6;
                case WaitForSecondsRealtime _: return Time.unscaledTime >= co.resumeAt - 1e-6;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                bool atEnd = co.waitingOn is WaitForEndOfFrame;
                if (atEnd != endOfFrame) continue;
                if (atEnd || Ready(co)) Advance(co);
            }
        }

        class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + delay });
        }

        static void RunInvokes()
        {
            List<Invocation> due = invokes.FindAll(inv => Time.time >= inv.at - 1e-6);
            invokes.RemoveAll(due.Contains);
            foreach (Invocation inv in due)
            {
                if (!inv.owner.destroyed) Call(inv.owner, inv.method);
            }
        }
    }
}
