// Stand-in for the legacy UnityEngine.ParticleEmitter: keeps whether it emits, emits and draws nothing.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }
}
