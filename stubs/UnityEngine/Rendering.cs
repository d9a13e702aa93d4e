// Stand-in for the Unity engine's rendering side (UnityEngine.Sprite, Material, Font, Renderer, SpriteRenderer,
// MeshRenderer, TrailRenderer, ParticleSystem, ParticleSystemRenderer, Animator, Animation): nothing is drawn;
// each keeps the state scripts set and read. A particle system emits on the simulated clock
// (rateOverTime per second for its duration, each particle living startLifetime seconds).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite() { }
    }

    public class Material : Object
    {
        internal Material() { }
        public Color color { get; set; } = Color.white;
    }

    public class Font : Object
    {
        internal Font() { }
    }

    public class Renderer : Component
    {
        Material mat;
        [NonSerialized] bool own;

        public bool enabled { get; set; } = true;
        // As in Unity, reading material gives this renderer its own copy of the material it was given.
        public Material material
        {
            get
            {
                if (!own) { mat = mat != null ? (Material)mat.CloneAsset() : new Material { name = "Default-Material" }; own = true; }
                return mat;
            }
            set { mat = value; own = false; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        float duration = 5f, lifetime = 5f, rate = 10f, shapeRadius = 1f;
        bool loop = true, playOnAwake = true;
        const int maxParticles = 1000;
        [NonSerialized] bool playing, emitting;
        [NonSerialized] float playTime, simulatedAt, emitDebt;
        [NonSerialized] List<Particle> particles = new List<Particle>();

        public struct Particle
        {
            public Vector3 position { get; set; }
            internal float remainingLifetime;
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        // The modules write through to their system, as Unity's do.
        public struct MainModule
        {
            internal ParticleSystem ps;
            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public MinMaxCurve startLifetime { get => ps.lifetime; set => ps.lifetime = value.constant; }
            public bool playOnAwake { get => ps.playOnAwake; set => ps.playOnAwake = value; }
        }

        public struct EmissionModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve rateOverTime { get => ps.rate; set => ps.rate = value.constant; }
        }

        public struct ShapeModule
        {
            internal ParticleSystem ps;
            public float radius { get => ps.shapeRadius; set => ps.shapeRadius = value; }
        }

        public MainModule main => new MainModule { ps = this };
        public EmissionModule emission => new EmissionModule { ps = this };
        public ShapeModule shape => new ShapeModule { ps = this };

        public bool isPlaying { get { Advance(); return playing; } }
        public int particleCount { get { Advance(); return particles.Count; } }

        // Play and Stop act on the child systems too, as Unity's do by default.
        public void Play()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
            {
                p.Advance();
                p.playing = p.emitting = true;
                p.playTime = 0f;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
            {
                p.Advance();
                p.playing = p.emitting = false;
            }
        }

        public void Emit(int count)
        {
            Advance();
            Spawn(count);
        }

        public int GetParticles(Particle[] into)
        {
            Advance();
            int n = Math.Min(into.Length, particles.Count);
            particles.CopyTo(0, into, 0, n);
            return n;
        }

        public void SetParticles(Particle[] from, int size)
        {
            Advance();
            particles.Clear();
            for (int i = 0; i < Math.Min(size, from.Length); i++) particles.Add(from[i]);
        }

        void Spawn(int count) => Spawn(count, 0f, 0f);

        // count particles born evenly over the last `span` seconds, the youngest `youngest` seconds ago.
        void Spawn(int count, float span, float youngest)
        {
            Vector3 at = transform.position;
            for (int i = 0; i < count && particles.Count < maxParticles; i++)
            {
                float age = youngest + span * (count - 1 - i) / count;
                if (age < lifetime) particles.Add(new Particle { position = at, remainingLifetime = lifetime - age });
            }
        }

        // Brings the system up to the current game time.
        void Advance()
        {
            float dt = Time.time - simulatedAt;
            simulatedAt = Time.time;
            if (dt <= 0f) return;
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle p = particles[i];
                p.remainingLifetime -= dt;
                if (p.remainingLifetime <= 0f) particles.RemoveAt(i); else particles[i] = p;
            }
            if (emitting)
            {
                float start = playTime, now = playTime + dt, end = loop ? now : Math.Min(now, duration);
                if (end > start)
                {
                    emitDebt += rate * (end - start);
                    int n = (int)emitDebt;
                    emitDebt -= n;
                    Spawn(n, end - start, now - end);
                }
                playTime = now;
                if (!loop && playTime >= duration) emitting = false;
            }
            if (!emitting && particles.Count == 0) playing = false;   // a finished system stops once its particles are gone
        }

        internal override void EngineEnable()
        {
            simulatedAt = Time.time;
            if (playOnAwake) { playing = emitting = true; playTime = 0f; }
        }

        internal override void EngineDisable()
        {
            playing = emitting = false;
            particles.Clear();
        }
    }

    // Keeps the state scripts set (the last state played, parameters and triggers); plays nothing.
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        [NonSerialized] readonly HashSet<int> triggers = new HashSet<int>();
        [NonSerialized] int stateHash;

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return (int)h;
            }
        }

        public void Play(string stateName, int layer, float normalizedTime) => stateHash = StringToHash(stateName);
        public void Play(int stateNameHash) => stateHash = stateNameHash;

        public void SetTrigger(string name) => triggers.Add(StringToHash(name));
        public void SetBool(string name, bool value) => bools[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => bools[id] = value;
    }

    public class Animation : Behaviour
    {
        public bool Play() => true;
    }
}
