// Stand-in for Unity's engine (UnityEngine.ParticleSystem): no particles; playing shows nothing.
namespace UnityEngine
{
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        public float startSize = 1f;

        public void Play() { }
    }
}
