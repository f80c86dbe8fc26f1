/*
 * The shared harness for every test class. Start points the engine at the nearest Resources folder
 * and a prefs file, registers the Loading and Play scenes and runs Loading. Find, Send and Key
 * then act on live objects and advance frames. Prefs and the engine are static, so the assembly
 * attribute turns off parallel test runs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start program does, on a fresh prefs file, and drives it frame by frame.
static class GameRun
{
    public static string Prefs;

    public static void Start(string prefs = null, float seconds = 3f)
    {
        // A null argument gives a new temp file, so the run starts with no saved data. Passing
        // Prefs back reloads the previous run's saves.
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        Engine.Setup(Resources(), Prefs, 1);
        Engine.RegisterScene("Loading", typeof(LoadingHandler));
        Engine.RegisterScene("Play", typeof(Director));
        Application.LoadLevel("Loading");
        Engine.Run(seconds);
    }

    static string Resources()
    {
        // Walks up from the test binaries' folder to the first ancestor that holds a Resources
        // folder, and throws once it passes the root.
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string path = Path.Combine(dir.FullName, "Resources");
            if (Directory.Exists(path)) return path;
        }
        throw new DirectoryNotFoundException("Resources");
    }

    public static GameObject Find(string path)
    {
        GameObject go = Engine.Find(path);
        Assert.True(go != null, "no active " + path);
        return go;
    }

    public static void Send(string path, string message, object arg = null, float seconds = 0.5f)
    {
        if (arg == null) Find(path).SendMessage(message);
        else Find(path).SendMessage(message, arg);
        Engine.Run(seconds);
    }

    public static void Key(KeyCode key)
    {
        Engine.PressKey(key);
        Engine.Step();
    }
}
