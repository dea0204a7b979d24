// Stand-in for UnityEngine.ParticleSystem: keeps its playing state and the particles it is given, emits and draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [NonSerialized] List<Particle> particles;
        [NonSerialized] bool playing;

        List<Particle> Particles { get { return particles ?? (particles = new List<Particle>()); } }

        public bool isPlaying { get { return playing; } }
        public bool isEmitting { get { return playing; } }
        public int particleCount { get { return Particles.Count; } }

        /// <summary>
        /// Play only sets the flag; unlike Unity, no particles are emitted or simulated, so
        /// particleCount changes only through SetParticles.
        /// </summary>
        public void Play() { playing = true; }
        public void Stop() { playing = false; }

        public int GetParticles(Particle[] buffer)
        {
            int n = Math.Min(buffer.Length, Particles.Count);
            Particles.CopyTo(0, buffer, 0, n);
            return n;
        }

        // Particles given with no lifetime left die at once.
        public void SetParticles(Particle[] buffer, int size)
        {
            Particles.Clear();
            for (int i = 0; i < Math.Min(size, buffer.Length); i++)
                if (buffer[i].remainingLifetime > 0f) Particles.Add(buffer[i]);
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float remainingLifetime { get; set; }
        }
    }
}
