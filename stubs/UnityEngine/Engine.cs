// Stand-in for Unity's player loop (native in Unity): the host drives frames with Engine.Step; messages
// (Awake, Start, Update, FixedUpdate, OnDestroy, physics messages) are found by name and invoked by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> pending = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), (MethodInfo mi, Type arg)> methods = new Dictionary<(Type, string), (MethodInfo, Type)>();
        internal static string pendingScene;
        internal static bool inFixed;
        static double fixedTime;

        // Runs frames of 1/60 s of unscaled time, in Unity's order.
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        static void Frame()
        {
            Time.frameCount++;
            // Every frame lasts exactly 1/60 s of unscaled time in this stub, unlike Unity, which
            // measures the real time that passed between frames.
            Time.unscaledDeltaTime = 1f / 60f;
            Time.frameDelta = Time.unscaledDeltaTime * Time.timeScale;
            Time.now += Time.frameDelta;
            Time.unscaledNow += Time.unscaledDeltaTime;

            bool started = true;
            while (started)
            {
                started = false;
                foreach (MonoBehaviour m in Live<MonoBehaviour>())
                {
                    if (!m.started && m.awoken && m.enabled && !m.destroyed && m.go.activeInHierarchy)
                    {
                        m.started = started = true;
                        Call(m, "Start", null);
                    }
                }
            }

            inFixed = true;
            while (fixedTime + Time.fixedDeltaTime <= Time.now + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                foreach (MonoBehaviour m in Live<MonoBehaviour>())
                {
                    if (Runs(m)) Call(m, "FixedUpdate", null);
                }
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            inFixed = false;

            // Update is the last per-frame message here: this stub never sends LateUpdate, which
            // Unity calls on every running script after all Update calls of the frame.
            foreach (MonoBehaviour m in Live<MonoBehaviour>())
            {
                if (Runs(m)) Call(m, "Update", null);
            }

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.Ready()) c.Resume();
            }
            coroutines.RemoveAll(c => c.done);

            for (int i = 0; i < pending.Count; i++)
            {
                if (pending[i].at <= Time.now + 1e-6)
                {
                    Object o = pending[i].obj;
                    pending.RemoveAt(i--);
                    DestroyNow(o);
                }
            }

            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject g in objects.ToArray())
                {
                    if (!g.destroyed && !g.keep && g.transform.parent == null) DestroyNow(g);
                }
                SceneManager.Loaded(scene);
            }
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        static bool Runs(MonoBehaviour m) => m.started && m.enabled && !m.destroyed && m.go.activeInHierarchy;

        // Destroys every object at once and clears time, input, physics ignores and the active scene: for tests.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
            {
                DestroyNow(g);
            }
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            pending.Clear();
            pendingScene = null;
            inFixed = false;
            fixedTime = 0;
            Time.now = Time.unscaledNow = 0;
            Time.frameDelta = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Input.Clear();
            SceneManager.active = "";
            Physics2D.ResetAll();
        }

        // Every component of type T on a live object active in the hierarchy, in creation order (a snapshot).
        internal static IEnumerable<T> Live<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed && c.go.activeInHierarchy) list.Add(t);
            }
            return list;
        }

        internal static T Find<T>() where T : Object
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed && c.go.activeInHierarchy) return t;
            }
            return null;
        }

        // Invokes the message on every MonoBehaviour of target.
        internal static void Send(GameObject target, string message, object arg)
        {
            if (!Object.Alive(target) || !target.activeInHierarchy) return;
            foreach (Component c in target.components.ToArray())
            {
                if (c is MonoBehaviour m && !m.destroyed) Call(m, message, arg);
            }
        }

        // The message method by name on the class or its bases (any visibility, most derived first); an exception is logged.
        internal static void Call(MonoBehaviour m, string message, object arg)
        {
            Type type = m.GetType();
            if (!methods.TryGetValue((type, message), out var found))
            {
                for (Type t = type; t != null && found.mi == null; t = t.BaseType)
                {
                    found.mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
                }
                found.arg = found.mi?.GetParameters().FirstOrDefault()?.ParameterType;
                methods[(type, message)] = found;
            }
            if (found.mi == null || (found.arg != null && arg != null && !found.arg.IsInstanceOfType(arg))) return;
            try
            {
                found.mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, found.arg == null ? null : new[] { arg }, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static Component Add(GameObject go, Type type, bool awake)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                Serializer.Fill(m, 0);
                if (awake && go.activeInHierarchy)
                {
                    m.awoken = true;
                    // Only Awake is sent when a component is created. This stub never sends
                    // OnEnable or OnDisable, which Unity calls after Awake and again whenever a
                    // script is enabled, disabled, activated or deactivated.
                    Call(m, "Awake", null);
                }
            }
            return c;
        }

        // After an activation or a re-parenting: Awake for components that are now active, or stop coroutines of inactive ones.
        internal static void ActiveChanged(GameObject g)
        {
            if (!g.activeInHierarchy)
            {
                foreach (Coroutine c in coroutines)
                {
                    if (!c.owner.go.activeInHierarchy) c.done = true;
                }
                return;
            }
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour m && !m.awoken && !m.destroyed && g.activeInHierarchy)
                {
                    m.awoken = true;
                    Call(m, "Awake", null);
                }
            }
            foreach (Transform t in g.transform.children.ToArray())
            {
                ActiveChanged(t.gameObject);
            }
        }

        internal static void DestroyLater(Object o, float t)
        {
            if (!ReferenceEquals(o, null)) pending.Add((o, Time.now + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o) || o is Transform) return;
            if (o is GameObject g)
            {
                List<GameObject> all = new List<GameObject>();
                Collect(g, all);
                foreach (GameObject x in all)
                {
                    foreach (Component c in x.components.ToArray())
                    {
                        if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy", null);
                    }
                }
                foreach (GameObject x in all)
                {
                    x.destroyed = true;
                    foreach (Component c in x.components) c.destroyed = true;
                }
                g.transform.Attach(null);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy", null);
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void Collect(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (Transform t in g.transform.children) Collect(t.gameObject, all);
        }
    }

    public static class Time
    {
        internal static double now, unscaledNow;
        internal static float frameDelta;

        public static float time => (float)now;
        // Inside the fixed steps (FixedUpdate, physics messages) it is the fixed step, as in Unity.
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    // A running coroutine: null waits a frame, WaitForSeconds scaled time, WaitForSecondsRealtime unscaled time.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, realtime;
        internal int frame;
        internal double until;

        internal bool Ready() => Time.frameCount >= frame && (realtime ? Time.unscaledNow : Time.now) >= until - 1e-6;

        internal void Resume()
        {
            if (!Object.Alive(owner))
            {
                done = true;
                return;
            }
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);
                return;
            }
            object y = routine.Current;
            frame = Time.frameCount + 1;
            realtime = y is WaitForSecondsRealtime;
            // Any other yielded value, a nested Coroutine included, only waits one frame in this
            // stub, whereas Unity waits for a yielded Coroutine to finish before resuming.
            until = y is WaitForSeconds w ? Time.now + w.seconds : y is WaitForSecondsRealtime r ? Time.unscaledNow + r.seconds : 0;
        }
    }
}
