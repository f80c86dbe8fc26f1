// Stand-in for Unity's engine (UnityEngine.Time): a fixed frame of 1/60 s, advanced only by Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        const float Frame = 1f / 60f;

        public static float timeScale = 1f;
        public static float deltaTime { get { return Frame * timeScale; } }
        public static float unscaledDeltaTime { get { return Frame; } }
        public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
        public static int frameCount { get { return Engine.frame; } }
    }
}
