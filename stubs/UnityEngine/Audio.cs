// Stand-in for Unity's audio (the engine is not available here): nothing is heard, but an AudioSource's
// playback time advances with the frame loop by its pitch and stops at the clip's end unless it loops;
// a clip made with AudioClip.Create has its reader called for its samples as Unity does.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public delegate void PCMReaderCallback(float[] data);
        public delegate void PCMSetPositionCallback(int position);

        const int ChunkFrames = 4096;
        int sampleCount, channelCount, sampleRate;
        bool streamed;
        PCMReaderCallback reader;
        PCMSetPositionCallback setPosition;

        internal AudioClip() { }

        public int samples { get { return sampleCount; } }
        public int channels { get { return channelCount; } }
        public int frequency { get { return sampleRate; } }
        public float length { get { return sampleRate > 0 ? (float)sampleCount / sampleRate : 0f; } }

        /// <summary>A clip of lengthSamples samples per channel. Not streamed: the reader fills the whole clip at once
        /// (in blocks). Streamed: the reader is called while the clip plays, and setPosition when its position jumps.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream,
            PCMReaderCallback pcmreadercallback, PCMSetPositionCallback pcmsetpositioncallback)
        {
            var clip = new AudioClip
            {
                name = name, sampleCount = Math.Max(lengthSamples, 0), channelCount = Math.Max(channels, 1), sampleRate = frequency,
                streamed = stream, reader = pcmreadercallback, setPosition = pcmsetpositioncallback
            };
            if (!stream) clip.Read(clip.sampleCount);
            return clip;
        }

        internal void Read(int frames)
        {
            if (reader == null) return;
            while (frames > 0)
            {
                int n = Math.Min(frames, ChunkFrames);
                try { reader(new float[n * channelCount]); }
                catch (Exception e) { Debug.LogException(e); return; }
                frames -= n;
            }
        }

        internal void Streamed(float fromTime, float toTime)
        {
            if (streamed) Read(Math.Max((int)(toTime * sampleRate) - (int)(fromTime * sampleRate), 0));
        }

        internal void PositionChanged(float time)
        {
            if (setPosition == null) return;
            try { setPosition((int)(time * sampleRate)); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public static class AudioSettings
    {
        public static int outputSampleRate { get { return 44100; } }
    }

    public sealed class AudioSource : Behaviour
    {
        float position;
        bool playing;

        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;

        public bool isPlaying { get { return playing; } }

        /// <summary>The playback position in seconds, kept within the clip.</summary>
        public float time
        {
            get { return position; }
            set
            {
                position = clip != null ? Mathf.Clamp(value, 0f, clip.length) : 0f;
                if (clip != null) clip.PositionChanged(position);
            }
        }

        /// <summary>Plays from the current time; a source that is already playing starts over.</summary>
        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (clip == null) return;
            if (playing) position = 0f;
            playing = true;
            clip.PositionChanged(position);
        }

        public void Stop()
        {
            playing = false;
            position = 0f;
        }

        internal void Advance(float dt)
        {
            if (!playing) return;
            if (clip == null || !isActiveAndEnabled) { Stop(); return; }
            float len = clip.length;
            float next = position + dt * pitch;
            if (next >= len || next < 0f)
            {
                if (!loop || len <= 0f) { clip.Streamed(position, Mathf.Clamp(next, 0f, len)); Stop(); return; }
                clip.Streamed(position, next >= len ? len : position);
                next = Mathf.Repeat(next, len);
                clip.PositionChanged(next);
                position = next;
                return;
            }
            clip.Streamed(position, next);
            position = next;
        }
    }
}
