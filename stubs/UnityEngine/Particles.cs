// Stand-in for Unity's particles (the engine is not available here): no particle is simulated or drawn;
// a ParticleSystem keeps its settings and play state and advances its time while playing, a legacy
// ParticleEmitter counts what it was asked to emit.
using System.Linq;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        float systemTime, delayLeft;
        bool playing, paused;

        public float startDelay;
        public float duration = 5f;
        public bool loop = true;
        public bool enableEmission = true;

        public bool isPaused { get { return paused; } }

        /// <summary>The playback position within the duration, in seconds.</summary>
        public float time { get { return systemTime; } set { systemTime = Mathf.Clamp(value, 0f, duration); } }

        ParticleSystem[] WithChildren()
        {
            return owner.GetComponentsInChildren<ParticleSystem>();
        }

        /// <summary>Play, Stop, Pause, Clear and Simulate act on the child systems too, as Unity's default withChildren does.</summary>
        public void Play()
        {
            foreach (var p in WithChildren())
            {
                if (!p.playing && !p.paused) { p.systemTime = 0f; p.delayLeft = p.startDelay; }
                p.playing = true;
                p.paused = false;
            }
        }

        public void Stop()
        {
            foreach (var p in WithChildren()) { p.playing = false; p.paused = false; p.systemTime = 0f; }
        }

        public void Pause()
        {
            foreach (var p in WithChildren())
                if (p.playing) { p.playing = false; p.paused = true; }
        }

        /// <summary>Removes the live particles; there are none to remove here, and the play state stays.</summary>
        public void Clear() { }

        /// <summary>Restarts the system, fast-forwards it by t seconds and leaves it paused.</summary>
        public void Simulate(float t)
        {
            foreach (var p in WithChildren())
            {
                p.systemTime = 0f;
                p.delayLeft = p.startDelay;
                p.playing = true;
                p.paused = false;
                p.Advance(t);
                p.playing = false;
                p.paused = true;
            }
        }

        internal void Advance(float dt)
        {
            if (!playing || dt <= 0f) return;
            if (delayLeft > 0f)
            {
                float used = Mathf.Min(delayLeft, dt);
                delayLeft -= used;
                dt -= used;
                if (dt <= 0f) return;
            }
            float next = systemTime + dt;
            if (next < duration) systemTime = next;
            else if (loop && duration > 0f) systemTime = Mathf.Repeat(next, duration);
            else { systemTime = duration; playing = false; }
        }
    }

    /// <summary>The legacy emitter: a component with its own enabled flag.</summary>
    public sealed class ParticleEmitter : Component
    {
        bool enabledFlag = true;
        internal int emitted;
        internal float simulatedTime;

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }

        public void Emit() { emitted++; }

        public void ClearParticles() { emitted = 0; }

        public void Simulate(float deltaTime) { simulatedTime += deltaTime; }

        internal void Advance(float dt) { if (enabledFlag) simulatedTime += dt; }
    }
}
