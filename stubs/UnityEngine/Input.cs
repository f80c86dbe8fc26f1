// Stand-in for Unity's engine (UnityEngine.Input): keys and the pointer as Engine.PressKey / Engine.SetMouse set them.
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.held.Contains(key) && !Engine.previous.Contains(key); }
        public static Vector3 mousePosition { get { return Engine.mouse; } }
    }
}
