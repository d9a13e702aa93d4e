// Stand-in for the Unity engine's rendering side (UnityEngine.Sprite, Material, Font, Renderer, SpriteRenderer,
// MeshRenderer, TrailRenderer, ParticleSystem, ParticleSystemRenderer, Animator, Animation): nothing is drawn;
// each keeps the state scripts set and read (an Animator has nothing to drive). A particle system plays from
// when it is enabled and loops (Unity's defaults), emitting rateOverTime particles a second on the simulated
// clock, each living 5 s.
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
        public float time { get; set; }
    }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        float rate = 10f, shapeRadius = 1f;
        const float lifetime = 5f;
        const int maxParticles = 1000;
        [NonSerialized] bool playing, emitting;
        [NonSerialized] float simulatedAt, emitDebt;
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

        void Spawn(int count) => Spawn(count, 0f);

        // count particles born evenly over the last `span` seconds.
        void Spawn(int count, float span)
        {
            Vector3 at = transform.position;
            for (int i = 0; i < count && particles.Count < maxParticles; i++)
            {
                float age = span * (count - 1 - i) / count;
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
                emitDebt += rate * dt;
                int n = (int)emitDebt;
                emitDebt -= n;
                Spawn(n, dt);
            }
            if (!emitting && particles.Count == 0) playing = false;   // a stopped system ends once its particles are gone
        }

        internal override void EngineEnable()
        {
            simulatedAt = Time.time;
            playing = emitting = true;
        }

        internal override void EngineDisable()
        {
            playing = emitting = false;
            particles.Clear();
        }
    }

    // Plays nothing: the states, parameters and triggers scripts set have nothing to drive.
    public class Animator : Behaviour
    {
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

        public void Play(string stateName, int layer, float normalizedTime) { }
        public void Play(int stateNameHash) { }

        public void SetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
        public void SetBool(int id, bool value) { }
    }

    public class Animation : Behaviour
    {
        public bool Play() => false;   // it has no clip to play
    }
}
