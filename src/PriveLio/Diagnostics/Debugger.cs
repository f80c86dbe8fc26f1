/*
 * Logs an error through Debug.LogError when a condition fails, without throwing or stopping
 * execution.
 */
using UnityEngine;

namespace PriveLio.Diagnostics
{
    // Checks that print through Debug.
    public static class Debugger
    {
        public static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                Debug.LogError("assert: " + message);
            }
        }
    }
}
