// Stand-in for Unity's engine (UnityEngine.Screen): a portrait phone screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
    }
}
