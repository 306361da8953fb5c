// Stand-in for Unity's legacy Animation (the engine is not available here): nothing is posed, but each
// playing AnimationState advances its time with the frame loop by its wrap mode and sends the clip's
// AnimationEvents; AnimationCurve evaluates its keys as Unity does (Hermite with the key tangents).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public float floatParameter;
        public int intParameter;
        public string stringParameter = "";
        public Object objectReferenceParameter;
    }

    public sealed class AnimationClip : Object
    {
        List<AnimationEvent> clipEvents = new List<AnimationEvent>();

        /// <summary>Settable in this stand-in, since there are no curves to take it from.</summary>
        public float length;
        public WrapMode wrapMode;

        public void AddEvent(AnimationEvent evt)
        {
            clipEvents.Add(evt);
            clipEvents.Sort((a, b) => a.time.CompareTo(b.time));
        }

        internal IList<AnimationEvent> Events { get { return clipEvents; } }

        internal override Object CloneObject()
        {
            var copy = (AnimationClip)ShallowCopy();
            copy.clipEvents = new List<AnimationEvent>(clipEvents);
            return copy;
        }
    }

    public sealed class AnimationState
    {
        internal AnimationClip stateClip;
        internal string stateName;
        internal float direction = 1f;

        public float time;
        public float speed = 1f;
        /// <summary>An enabled state is playing: its time advances.</summary>
        public bool enabled;
        public WrapMode wrapMode;

        public string name { get { return stateName; } }
        public AnimationClip clip { get { return stateClip; } }
        public float length { get { return stateClip != null ? stateClip.length : 0f; } }

        internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
    }

    public sealed class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationClip defaultClip;
        bool autoPlayed;

        public bool playAutomatically = true;

        /// <summary>The default clip; assigning a clip that the component lacks adds a state for it, named after the clip.</summary>
        public AnimationClip clip
        {
            get { return defaultClip; }
            set
            {
                defaultClip = value;
                if (value == null || states.Any(s => s.stateClip == value)) return;
                var same = states.FirstOrDefault(s => s.stateName == value.name);
                if (same != null) same.stateClip = value;
                else states.Add(new AnimationState { stateClip = value, stateName = value.name, wrapMode = value.wrapMode });
            }
        }

        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.stateName == name); } }

        public bool isPlaying { get { return states.Any(s => s.enabled); } }

        /// <summary>Plays the default clip; the other states stop and rewind, a playing one goes on from its time.</summary>
        public bool Play()
        {
            if (defaultClip == null) return false;
            var state = states.FirstOrDefault(s => s.stateClip == defaultClip);
            if (state == null) return false;
            foreach (var s in states)
                if (s != state) { s.enabled = false; s.time = 0f; }
            if (!state.enabled) state.direction = 1f;
            state.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (var s in states) { s.enabled = false; s.time = 0f; }
        }

        public void Rewind()
        {
            foreach (var s in states) { s.time = 0f; s.direction = 1f; }
        }

        internal override Object CloneObject()
        {
            var copy = (Animation)ShallowCopy();
            copy.states = states.Select(s => s.Copy()).ToList();
            copy.autoPlayed = false;
            return copy;
        }

        /// <summary>Unity plays the default clip when the component comes to life with playAutomatically set.</summary>
        internal void AutoPlay()
        {
            if (autoPlayed || !enabled) return;
            autoPlayed = true;
            if (playAutomatically && defaultClip != null && !isPlaying) Play();
        }

        internal void Advance(float dt)
        {
            if (!enabled) return;
            foreach (var s in states.ToArray())
                if (s.enabled && s.stateClip != null) Step(s, dt * s.speed);
        }

        void Step(AnimationState s, float delta)
        {
            float len = s.stateClip.length;
            var mode = s.wrapMode == WrapMode.Default ? (s.stateClip.wrapMode == WrapMode.Default ? WrapMode.Once : s.stateClip.wrapMode) : s.wrapMode;
            if (mode != WrapMode.PingPong) s.direction = 1f;
            float from = s.time, to = from + delta * s.direction;
            if (mode == WrapMode.Loop && len > 0f)
            {
                for (int guard = 0; guard < 1000 && (to >= len || to < 0f); guard++)
                {
                    if (to >= len) { Fire(s, from, len, true, true); from = 0f; to -= len; }
                    else { Fire(s, from, 0f, true, true); from = len; to += len; }
                }
                Fire(s, from, to, true, false);
                s.time = Mathf.Repeat(to, len);
            }
            else if (mode == WrapMode.PingPong && len > 0f)
            {
                bool start = true;
                for (int guard = 0; guard < 1000 && (to > len || to < 0f); guard++)
                {
                    if (to > len) { Fire(s, from, len, start, true); from = len; to = 2f * len - to; }
                    else { Fire(s, from, 0f, start, true); from = 0f; to = -to; }
                    s.direction = -s.direction;
                    start = false;
                }
                Fire(s, from, to, start, false);
                s.time = Mathf.Clamp(to, 0f, len);
            }
            else if (mode == WrapMode.ClampForever)
            {
                // The pose stays at the end, but time goes on past the length (Unity: "from 0 to infinity").
                float clamped = Mathf.Clamp(to, 0f, len), fromClamped = Mathf.Clamp(from, 0f, len);
                if (clamped != fromClamped) Fire(s, fromClamped, clamped, true, clamped == len || clamped == 0f);
                s.time = Mathf.Max(0f, to);
            }
            else if ((delta > 0f && to >= len) || (delta < 0f && to <= 0f))
            {
                Fire(s, from, to >= len ? len : 0f, true, true);
                s.enabled = false;
                s.time = 0f;
            }
            else
            {
                Fire(s, from, to, true, false);
                s.time = to;
            }
        }

        /// <summary>Sends the clip's events passed between from and to, in either direction; the ends as asked.</summary>
        void Fire(AnimationState s, float from, float to, bool includeStart, bool includeEnd)
        {
            foreach (var e in s.stateClip.Events.ToArray())
            {
                float lo = Mathf.Min(from, to), hi = Mathf.Max(from, to);
                bool loIn = to >= from ? includeStart : includeEnd, hiIn = to >= from ? includeEnd : includeStart;
                if ((e.time > lo || (loIn && e.time == lo)) && (e.time < hi || (hiIn && e.time == hi))) Send(e);
            }
        }

        /// <summary>Calls functionName on the object's scripts with the parameter that the method takes.</summary>
        void Send(AnimationEvent e)
        {
            bool received = false;
            if (owner == null || !owner.activeInHierarchy) return;
            foreach (var mb in owner.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.destroyed) continue;
                var methods = StandIn.Messages.Methods(mb.GetType(), e.functionName);
                var method = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && Argument(m.GetParameters()[0].ParameterType, e, out _))
                             ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (method == null) continue;
                received = true;
                object[] args = null;
                if (method.GetParameters().Length == 1)
                {
                    Argument(method.GetParameters()[0].ParameterType, e, out var value);
                    args = new[] { value };
                }
                object result;
                try { result = method.Invoke(mb, args); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); continue; }
                if (result is IEnumerator routine) StandIn.Coroutines.Start(mb, routine, e.functionName);
            }
            if (!received)
                Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + name + "' has no receiver! Are you missing a component?");
        }

        static bool Argument(Type type, AnimationEvent e, out object value)
        {
            value = null;
            if (type == typeof(float)) value = e.floatParameter;
            else if (type == typeof(int)) value = e.intParameter;
            else if (type == typeof(string)) value = e.stringParameter;
            else if (type == typeof(AnimationEvent)) value = e;
            else if (typeof(Object).IsAssignableFrom(type)) value = type.IsInstanceOfType(e.objectReferenceParameter) ? e.objectReferenceParameter : null;
            else return false;
            return true;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] curveKeys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>A copy of the keys, sorted by time.</summary>
        public int length { get { return curveKeys.Length; } }

        public Keyframe[] keys
        {
            get { return (Keyframe[])curveKeys.Clone(); }
            set { curveKeys = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }
        }

        /// <summary>Adds the key in time order and returns its index; -1 when a key already has that time.</summary>
        public int AddKey(Keyframe key)
        {
            if (curveKeys.Any(k => k.time == key.time)) return -1;
            var list = curveKeys.ToList();
            int index = list.FindIndex(k => k.time > key.time);
            if (index < 0) index = list.Count;
            list.Insert(index, key);
            curveKeys = list.ToArray();
            return index;
        }

        /// <summary>Hermite interpolation with the out tangent of the left key and the in tangent of the right one;
        /// outside the keys, the end value. An infinite tangent holds the left value (a stepped key).</summary>
        public float Evaluate(float time)
        {
            int n = curveKeys.Length;
            if (n == 0) return 0f;
            // This stub has no preWrapMode or postWrapMode, so a time before the first key or
            // after the last always gives that key's value. Unity's curves do this only with their
            // default clamping wrap modes; set to Loop or PingPong, they repeat the curve instead.
            if (time <= curveKeys[0].time) return curveKeys[0].value;
            if (time >= curveKeys[n - 1].time) return curveKeys[n - 1].value;
            int i = 0;
            while (i < n - 2 && time >= curveKeys[i + 1].time) i++;
            var k0 = curveKeys[i];
            var k1 = curveKeys[i + 1];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * dt * k0.outTangent
                 + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
        }
    }
}
