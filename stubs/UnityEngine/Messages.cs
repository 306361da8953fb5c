// Part of the engine stand-in: calls a script's methods by name as Unity does for its lifecycle
// messages, SendMessage/BroadcastMessage, Invoke and StartCoroutine(string).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The instance methods of that name with at most one parameter, the most derived first.</summary>
        internal static MethodInfo[] Methods(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out var found)) return found;
                var list = new List<MethodInfo>();
                var seen = new HashSet<MethodInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
                        if (!seen.Add(m.GetBaseDefinition())) continue;
                        if (list.Any(o => SameParameters(o, m))) continue;
                        list.Add(m);
                    }
                return cache[(type, name)] = list.ToArray();
            }
        }

        static bool SameParameters(MethodInfo a, MethodInfo b)
        {
            var pa = a.GetParameters(); var pb = b.GetParameters();
            return pa.Length == pb.Length && pa.Zip(pb, (x, y) => x.ParameterType == y.ParameterType).All(x => x);
        }

        static MethodInfo Choose(MethodInfo[] methods, object value, bool hasValue)
        {
            var none = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            var one = methods.Where(m => m.GetParameters().Length == 1).ToArray();
            if (value != null)
            {
                var fitting = one.Where(m => m.GetParameters()[0].ParameterType.IsInstanceOfType(value)).ToArray();
                MethodInfo best = null;
                if (value is Array) best = fitting.FirstOrDefault(m => m.GetParameters()[0].ParameterType == typeof(object[]));
                best = best ?? fitting.FirstOrDefault(m => m.GetParameters()[0].ParameterType == value.GetType())
                            ?? fitting.FirstOrDefault(m => m.GetParameters()[0].ParameterType != typeof(object))
                            ?? fitting.FirstOrDefault();
                return best ?? none;
            }
            if (none != null && !hasValue) return none;
            return one.FirstOrDefault(m => !m.GetParameters()[0].ParameterType.IsValueType) ?? none;
        }

        /// <summary>Calls the named method of the behaviour; an IEnumerator result is started as a coroutine.</summary>
        internal static object Invoke(MonoBehaviour mb, string name, object value, bool hasValue, out bool found)
        {
            var method = Choose(Methods(mb.GetType(), name), value, hasValue);
            found = method != null;
            if (method == null) return null;
            var args = method.GetParameters().Length == 0 ? null : new[] { value };
            object result;
            try { result = method.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            if (result is IEnumerator routine) return Coroutines.Start(mb, routine, name);
            return result;
        }

        internal static bool Has(MonoBehaviour mb, string name) { return Methods(mb.GetType(), name).Any(m => m.GetParameters().Length == 0); }

        /// <summary>A lifecycle message (Awake, Update, OnGUI...): only a method without parameters.</summary>
        internal static void Lifecycle(MonoBehaviour mb, string name)
        {
            var method = Methods(mb.GetType(), name).FirstOrDefault(m => m.GetParameters().Length == 0);
            if (method == null) return;
            object result;
            try { result = method.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
            if (result is IEnumerator routine) Coroutines.Start(mb, routine, name);
        }

        internal static void Send(GameObject[] targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var go in targets)
            {
                if (go == null || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    Invoke(mb, name, value, value != null, out bool found);
                    received |= found;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }

    internal static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string method; public float time; }
        static readonly List<Entry> entries = new List<Entry>();

        internal static void Reset() { entries.Clear(); }

        internal static void Add(MonoBehaviour mb, string method, float delay)
        {
            entries.Add(new Entry { owner = mb, method = method, time = Time.time + delay });
        }

        internal static void Cancel(MonoBehaviour mb, string method)
        {
            entries.RemoveAll(e => e.owner == mb && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return entries.Any(e => e.owner == mb && (method == null || e.method == method));
        }

        internal static void Run()
        {
            foreach (var e in entries.ToArray())
            {
                if (!e.owner) { entries.Remove(e); continue; }
                if (e.time > Time.time || !e.owner.gameObject.activeInHierarchy) continue;
                entries.Remove(e);
                Messages.Invoke(e.owner, e.method, null, false, out _);
            }
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Reset() { running.Clear(); }

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine) { return Start(mb, routine, null); }

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!mb || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (mb ? mb.name : "null") + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine, methodName = methodName };
            running.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) { Finish(c); return; }
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); Finish(c); return; }
            if (!more) { Finish(c); return; }
            c.yieldFrame = Time.frameCount;
            c.waitChild = null;
            c.resumeAt = 0f;
            var y = c.routine.Current;
            c.wait = y;
            if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            else if (y is CustomYieldInstruction) { }
            else if (y is IEnumerator nested) c.waitChild = Start(c.owner, nested);
            else if (y is Coroutine other) c.waitChild = other;
        }

        static void Finish(Coroutine c) { c.done = true; running.Remove(c); }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            var y = c.wait;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (c.yieldFrame >= Time.frameCount) return false;
            if (y is WaitForSeconds) return Time.time >= c.resumeAt;
            if (y is CustomYieldInstruction custom) return !custom.keepWaiting;
            if (y is IEnumerator || y is Coroutine) return c.waitChild == null || c.waitChild.done;
            // A yielded value of any type not checked above, such as an AsyncOperation or a
            // WaitForFixedUpdate, resumes after the next frame's Update in this stub, while Unity
            // waits for the operation to finish or for the next FixedUpdate.
            return true;
        }

        /// <summary>Resumes the coroutines whose wait is over: after Update, or at the frame's end.</summary>
        internal static void Run(bool endOfFrame)
        {
            foreach (var c in running.ToArray())
                if (!c.done && Ready(c, endOfFrame)) Step(c);
        }

        internal static void Stop(MonoBehaviour mb, string methodName)
        {
            foreach (var c in running.Where(c => c.owner == mb && c.methodName == methodName).ToArray()) Finish(c);
        }

        internal static void Stop(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (var c in running.Where(c => c.owner == mb && c.routine == routine).ToArray()) Finish(c);
        }

        internal static void Stop(MonoBehaviour mb, Coroutine routine)
        {
            if (routine != null && routine.owner == mb) Finish(routine);
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (var c in running.Where(c => c.owner == mb).ToArray()) Finish(c);
        }
    }
}
