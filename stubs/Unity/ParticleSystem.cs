// Stand-in for Unity's ParticleSystem: emits at its world position while playing; particles keep position, velocity and size.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        readonly List<Particle> particles = new List<Particle>();
        float pendingByTime, pendingByDistance;
        Vector3 lastPosition;
        internal bool emissionEnabled = true;
        internal MinMaxCurve rateOverTime_ = 10, rateOverDistance_ = 0, gravityModifier_ = 0;
        internal float shapeRadius = 1;

        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public int particleCount => particles.Count;
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public MainModule main => new MainModule(this);

        void Awake()
        {
            if (playOnAwake) Play();
        }

        public int GetParticles(Particle[] array)
        {
            int n = System.Math.Min(array.Length, particles.Count);
            particles.CopyTo(0, array, 0, n);
            return n;
        }

        public void SetParticles(Particle[] array, int size)
        {
            particles.Clear();
            particles.AddRange(array.Take(size));
        }

        public void Play()
        {
            if (!isPlaying) lastPosition = transform.position;
            isPlaying = true;
        }

        public void Stop() => isPlaying = false;

        internal static void StepAll()
        {
            foreach (var ps in Engine.Live<ParticleSystem>().ToList()) ps.Step(Time.deltaTime);
        }

        /// <summary>
        /// Particles only move by their velocity. Unlike Unity, they never age or die,
        /// gravityModifier and shape radius are stored but not applied, and each new particle
        /// starts exactly at the emitter point with zero velocity and size 1.
        /// </summary>
        void Step(float dt)
        {
            for (int i = 0; i < particles.Count; i++)
            {
                Particle p = particles[i];
                p.position = p.position + p.velocity * dt;
                particles[i] = p;
            }
            Vector3 here = transform.position;
            if (isPlaying && emissionEnabled)
            {
                pendingByTime += rateOverTime_.Value * dt;
                for (; pendingByTime >= 1; pendingByTime--) Emit(here);
                float moved = Vector3.Distance(lastPosition, here);
                pendingByDistance += rateOverDistance_.Value * moved;
                int count = (int)pendingByDistance;
                for (int k = 1; k <= count; k++) Emit(Vector3.Lerp(lastPosition, here, k / (float)count));
                pendingByDistance -= count;
            }
            lastPosition = here;
        }

        void Emit(Vector3 at) => particles.Add(new Particle { position = at, size = 1 });

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float size { get; set; }
        }

        public struct MinMaxCurve
        {
            readonly float min, max;

            public MinMaxCurve(float min, float max) { this.min = min; this.max = max; }

            /// <summary>
            /// The midpoint of min and max, while Unity picks a random value between them for a
            /// two-constant curve.
            /// </summary>
            internal float Value => (min + max) / 2;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant, constant);
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) => this.system = system;

            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => system.rateOverTime_; set => system.rateOverTime_ = value; }
            public MinMaxCurve rateOverDistance { get => system.rateOverDistance_; set => system.rateOverDistance_ = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) => this.system = system;

            public float radius { get => system.shapeRadius; set => system.shapeRadius = value; }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) => this.system = system;

            public MinMaxCurve gravityModifier { get => system.gravityModifier_; set => system.gravityModifier_ = value; }
        }
    }
}
