// Stand-in for the maker's sound device wrapper BMSoundHelper: records and prints each sound played or stopped.
using System.Collections.Generic;
using UnityEngine;

public static class BMSoundHelper
{
    public static readonly List<string> Played = new List<string>();
    public static readonly List<string> Looping = new List<string>();

    public static void Play(string name, bool loop = false, float volume = 1f)
    {
        Played.Add(name);
        if (loop)
        {
            Looping.Add(name);
        }
        Debug.Log("sound: " + name);
    }

    public static void Stop(string name)
    {
        Looping.Remove(name);
        Debug.Log("sound stop: " + name);
    }
}
