// Stand-in for the Unity engine's audio (UnityEngine.AudioClip, AudioSource, UnityEngine.Audio.AudioMixer):
// silent; a source is playing from Play() (or from being enabled with a clip: play on awake, Unity's default)
// until its clip's length has passed (real time). Every clip here is a blank placeholder of 1 s.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }

        public bool isPlaying => playing && clip != null && Time.realtimeSinceStartup - startedAt < 1f;

        public void Play()
        {
            playing = isActiveAndEnabled;
            startedAt = Time.realtimeSinceStartup;
        }
        public void Stop() => playing = false;

        internal override void EngineEnable() { if (clip != null) Play(); }
        internal override void EngineDisable() => Stop();
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        internal AudioMixer() { }
        // A placeholder mixer exposes no parameter to set.
        public bool SetFloat(string name, float value) => false;
    }
}
