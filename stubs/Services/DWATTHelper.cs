// Stand-in for the maker's analytics wrapper DWATTHelper: records each event.
using System.Collections.Generic;

public static class DWATTHelper
{
    public static readonly List<string> Events = new List<string>();

    public static void logEvent(string category, string action, string label)
    {
        Events.Add(category + "," + action + "," + label);
    }

    public static void logEvent(string category, string action, int value)
    {
        Events.Add(category + "," + action + "," + value);
    }

    public static void startStageEvent(string stage)
    {
        Events.Add("startStage," + stage);
    }

    public static void endStageEvent(bool clear, int star = -1)
    {
        Events.Add("endStage," + clear + "," + star);
    }
}
