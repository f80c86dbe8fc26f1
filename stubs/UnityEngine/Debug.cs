// Stand-in for Unity's engine (UnityEngine.Debug): prints to the console and raises Engine.Log.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Engine.Print("Warning: " + message); }
        public static void LogError(object message) { Engine.Print("Error: " + message); }
        public static void LogException(Exception exception) { Engine.Print("Exception: " + exception); }
    }
}
