// Stand-in for Unity's engine (UnityEngine.ParticleSystem): no particles; it plays for its duration.
namespace UnityEngine
{
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        public float duration = 1f;
        public float startSize = 1f;
        bool playing;
        double startTime;

        public bool isPlaying { get { return playing && Engine.time < startTime + duration; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                p.playing = true;
                p.startTime = Engine.time;
            }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) p.playing = false;
        }
    }
}
