/*
 * Runs the game from the console. It reads optional --seed and --prefs flags, starts the engine
 * with the Resources folder found on disk, registers the Loading and Play scenes and opens
 * Loading. Then it reads one command per line from standard input until quit, end of input or
 * Engine.HasQuit. The commands advance time, press a key and take one step, move the mouse, send a
 * message to a named object, or print the active object tree.
 */
using System;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;

// The start program: sets the engine stand-in up, loads the Loading scene and runs the commands read from standard input.
static class Program
{
    static void Main(string[] args)
    {
        int seed = 0;
        string prefs = "prefs.txt";
        // Flags are read in pairs, so a flag with no value after it is ignored, and an unknown
        // flag is skipped together with its value; "--seed 7 --prefs p.txt" sets both.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            // A seed that is not an integer makes int.Parse throw before the engine starts.
            if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
            else if (args[i] == "--prefs") prefs = args[i + 1];
        }
        Engine.Setup(FindResources(), Path.GetFullPath(prefs), seed);
        Engine.RegisterScene("Loading", typeof(LoadingHandler));
        Engine.RegisterScene("Play", typeof(Director));
        Application.LoadLevel("Loading");

        string line;
        // HasQuit is checked before each line is read, and a null from ReadLine (end of input)
        // also ends the loop.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            // Repeated spaces collapse, so "run   1" works, and a blank line is skipped.
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0) continue;
            switch (word[0])
            {
                // The invariant culture makes "0.5" parse the same under any locale; a missing
                // argument throws IndexOutOfRangeException.
                case "run": Engine.Run(float.Parse(word[1], CultureInfo.InvariantCulture)); break;
                // The key must match a KeyCode member name exactly, since Enum.Parse here is
                // case-sensitive; the one Step lets the press be processed.
                case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), word[1])); Engine.Step(); break;
                case "mouse": Engine.SetMouse(float.Parse(word[1], CultureInfo.InvariantCulture), float.Parse(word[2], CultureInfo.InvariantCulture)); break;
                case "send": Send(word); break;
                case "screen": PrintScreen(word.Length > 1 ? word[1] : null); break;
                case "quit": return;
                default: Console.WriteLine("unknown command: " + word[0]); break;
            }
        }
    }

    // The resources folder Resources, looked for from the current directory, then from the program's folder, upwards.
    static string FindResources()
    {
        // The current directory is tried first, then the program folder, and each is walked up to
        // its root.
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "Resources");
                if (Directory.Exists(path)) return path;
            }
        }
        throw new DirectoryNotFoundException("Resources");
    }

    /// <summary>
    /// Takes the form "send &lt;object&gt; &lt;message&gt; [argument]"; any words after the
    /// argument are ignored.
    /// </summary>
    static void Send(string[] word)
    {
        GameObject go = Engine.Find(word[1]);
        if (go == null)
        {
            Console.WriteLine("not found: " + word[1]);
        }
        else if (word.Length > 3)
        {
            go.SendMessage(word[2], Parse(word[3]));
        }
        else
        {
            go.SendMessage(word[2]);
        }
    }

    static object Parse(string arg)
    {
        int i;
        float f;
        bool b;
        // The order matters: "3" becomes int 3, "3.5" becomes float 3.5, "True" becomes bool
        // (bool.TryParse ignores case), and anything else stays a string.
        if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
        if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
        if (bool.TryParse(arg, out b)) return b;
        return arg;
    }

    static void PrintScreen(string path)
    {
        if (path != null)
        {
            GameObject go = Engine.Find(path);
            if (go == null) Console.WriteLine("not found: " + path);
            else Print(go.transform, 0);
            return;
        }
        // With no path, the tree of each active object that has no parent is printed.
        foreach (GameObject go in Engine.ActiveObjects)
        {
            if (go.transform.parent == null) Print(go.transform, 0);
        }
    }

    static void Print(Transform t, int depth)
    {
        // Two spaces per depth level, so a grandchild at depth 2 is indented four spaces.
        string text = new string(' ', depth * 2) + t.name + " " + t.position;
        tk2dBaseSprite sprite = t.GetComponent<tk2dBaseSprite>();
        if (sprite != null) text += " sprite=" + sprite.spriteName;
        // The colour is printed only when it differs from opaque white.
        if (sprite != null && sprite.color != new Color(1f, 1f, 1f, 1f)) text += " color=" + sprite.color;
        TextMeshPro tmp = t.GetComponent<TextMeshPro>();
        // Newlines are escaped so that each object stays on one output line.
        if (tmp != null) text += " text=\"" + (tmp.text ?? "").Replace("\n", "\\n") + "\"";
        Console.WriteLine(text);
        for (int i = 0; i < t.childCount; ++i)
        {
            // Children whose own active flag is off are skipped, together with their whole
            // subtree.
            if (t.GetChild(i).gameObject.activeSelf) Print(t.GetChild(i), depth + 1);
        }
    }
}
