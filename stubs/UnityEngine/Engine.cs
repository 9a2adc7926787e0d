// Stand-in for Unity's engine (UnityEngine): the player loop that the host drives (lifecycle calls,
// Invoke, the frame's SynchronizationContext, deferred Destroy, unloading the scene), Time and Input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<(float time, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static FrameContext context = new FrameContext();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static double lastFrame = -1;

        /// <summary>Makes the engine's SynchronizationContext the current thread's.</summary>
        public static void Install()
        {
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>One frame, paced at about sixty a second.</summary>
        public static void Frame()
        {
            Install();
            var now = clock.Elapsed.TotalSeconds;
            if (lastFrame >= 0 && now - lastFrame < 1 / 60.0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(1 / 60.0 - (now - lastFrame)));
                now = clock.Elapsed.TotalSeconds;
            }

            Time.deltaTime = lastFrame < 0 ? 1 / 60f : (float)(now - lastFrame);
            Time.time += Time.deltaTime;
            lastFrame = now;

            foreach (var mb in pendingStart.ToArray())
            {
                if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                pendingStart.Remove(mb);
                mb.started = true;
                mb.Call("Start");
            }

            foreach (var o in Object.live.ToArray())
            {
                if (o is MonoBehaviour mb && mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                    mb.Call("Update");
            }

            foreach (var invoke in invokes.ToArray())
            {
                if (invoke.time > Time.time) continue;
                invokes.Remove(invoke);
                if (invoke.target) invoke.target.Call(invoke.method);
            }

            context.RunPosted();

            foreach (var o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
            Input.keysDown.Clear();
        }

        /// <summary>Runs frames for that many seconds.</summary>
        public static void Wait(float seconds)
        {
            var end = clock.Elapsed.TotalSeconds + seconds;
            do Frame(); while (clock.Elapsed.TotalSeconds < end);
        }

        /// <summary>Destroys every object, as loading a new scene does.</summary>
        public static void UnloadAll()
        {
            // Objects are only marked destroyed, with no OnDisable or OnDestroy calls, whereas
            // Unity sends both when a scene unloads.
            foreach (var o in Object.live) o.destroyed = true;
            Object.live.Clear();
            pendingStart.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            Input.keysDown.Clear();
            Input.SetMouseButton(0, false);
            // The old scene's awaits resume on the old context, whose callbacks never run again.
            context = new FrameContext();
            Install();
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = found;
        }

        /// <summary>Awake once, then OnEnable and a Start to come, for a behaviour that is now active.</summary>
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                mb.Call("Awake");
            }

            if (!mb.enabled || mb.destroyed) return;
            mb.Call("OnEnable");
            if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
        }

        /// <summary>Calls Awake, OnEnable and OnDisable where the hierarchy's activation changed.</summary>
        internal static void Refresh(GameObject go)
        {
            var active = go.activeInHierarchy;
            if (active != go.activeInHierarchyState && !go.destroyed)
            {
                go.activeInHierarchyState = active;
                foreach (var c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    if (active) Wake(mb);
                    else if (mb.enabled) mb.Call("OnDisable");
                }
            }

            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                if (go.activeInHierarchyState)
                    foreach (var c in go.components)
                        if (c is MonoBehaviour mb && mb.enabled) mb.Call("OnDisable");
                go.transform._parent?.children.Remove(go.transform);
                // Only OnDisable is sent here. Unity also calls OnDestroy on each behaviour of a
                // GameObject that had been active.
                foreach (var c in go.components) MarkDestroyed(c);
            }
            else if (o is Component c)
            {
                // Destroying a single component sends no OnDisable or OnDestroy here, while Unity
                // sends both to an enabled MonoBehaviour on an active GameObject.
                c.gameObject.components.Remove(c);
            }

            MarkDestroyed(o);
        }

        private static void MarkDestroyed(Object o)
        {
            o.destroyed = true;
            Object.live.Remove(o);
        }

        /// <summary>
        /// Continuations posted here run on the loop's thread in the next frame, so `await Task.Yield()`
        /// resumes one frame later.
        /// </summary>
        private class FrameContext : SynchronizationContext
        {
            private readonly List<(SendOrPostCallback, object)> posted = new List<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (posted) posted.Add((d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                // Runs inline on whatever thread calls it. Unity's context does so only on the
                // main thread and otherwise waits until the main thread has run the callback.
                d(state);
            }

            internal void RunPosted()
            {
                (SendOrPostCallback, object)[] due;
                lock (posted)
                {
                    due = posted.ToArray();
                    posted.Clear();
                }

                foreach (var (callback, state) in due)
                {
                    try
                    {
                        callback(state);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// These are plain writable fields here. Unity's Time values are read-only properties, and
        /// its deltaTime is scaled by Time.timeScale, which this stub lacks.
        /// </summary>
        public static float deltaTime = 1 / 60f;
        public static float time;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these keys exist, and their numbers follow declaration order, unlike Unity's
        /// KeyCode, which lists every key with fixed values.
        /// </summary>
        None,
        A,
        D,
        H,
        Escape
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly bool[] buttons = new bool[3];

        public static bool GetMouseButton(int button)
        {
            return buttons[button];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>The host: a mouse button held or let go.</summary>
        public static void SetMouseButton(int button, bool held)
        {
            buttons[button] = held;
        }

        /// <summary>The host: the key goes down during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }
    }
}
