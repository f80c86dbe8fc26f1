// Stand-in for the maker's consent dialog BMGDPR: EU only when the GDPR_EU setting is "1"; the dialog agrees at once.
using System;
using UnityEngine;

public static class BMGDPR
{
    public static bool IsEU()
    {
        return Environment.GetEnvironmentVariable("GDPR_EU") == "1";
    }

    public static void ShowGDPR(GameObject parent, Action<bool> callback)
    {
        PriveLio.Platform.IsGDPRAgreed = true;
        if (callback != null)
        {
            callback(true);
        }
    }
}
