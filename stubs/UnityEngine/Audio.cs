// Stand-in for the Unity engine's audio (UnityEngine.AudioClip, AudioSource, UnityEngine.Audio.AudioMixer):
// silent; a source is playing from Play() until its clip's length has passed (real time), unless it loops.
// A placeholder clip (an unset field) lasts 1 s.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
        internal float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get => playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length);
        }

        public void Play()
        {
            playing = isActiveAndEnabled;
            startedAt = Time.realtimeSinceStartup;
        }
        public void Stop() => playing = false;

        internal override void EngineEnable() { if (playOnAwake && clip != null) Play(); }
        internal override void EngineDisable() => Stop();
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        internal AudioMixer() { }
        // Silent: there is no mix to set the exposed parameter on.
        public bool SetFloat(string name, float value) => true;
    }
}
