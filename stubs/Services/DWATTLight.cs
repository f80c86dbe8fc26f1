// Stand-in for the maker's light analytics wrapper DWATTLight: records each event.
using System.Collections.Generic;

public static class DWATTLight
{
    public static readonly List<string> Events = new List<string>();

    public static void logEvent(string category, string action, string label)
    {
        Events.Add(category + "," + action + "," + label);
    }
}
