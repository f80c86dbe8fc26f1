// Stand-in for Unity's engine (UnityEngine.Input): keys and the pointer as Engine.PressKey / Engine.SetMouse set them.
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.held.Contains(key) && !Engine.previous.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Engine.previous.Contains(key) && !Engine.held.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get { return Engine.mouse; } }
        public static int touchCount { get { return 0; } }
    }
}
