using System;
using UnityEngine;

// Dated offers: the starter pack for two days from STARTERPACK_TIME, Valentine's from 1 to 14 February, the weekend sale.
public static class SpecialEvent
{
    // One sale popup a session.
    public static bool isVaildShowPopup = true;

    public static bool IsActiveStarterPack
    {
        get
        {
            string start = PlayerPrefs.GetString("STARTERPACK_TIME", "NONE");
            // The first time the pack is asked for, it starts now.
            if (start == "NONE") { PlayerPrefs.SetString("STARTERPACK_TIME", start = DateTime.Now.ToString("s")); PlayerPrefs.Save(); }
            return DateTime.Now < DateTime.Parse(start).AddDays(2);
        }
    }

    public static bool IsActiveValentinePack
    {
        get { return DateTime.Now.Month == 2 && DateTime.Now.Day <= 14; }
    }

    public static bool IsActiveValentineBackground
    {
        get { return IsActiveValentinePack; }
    }

    public static bool IsWeekendSale
    {
        get { return DateTime.Now.DayOfWeek == DayOfWeek.Saturday || DateTime.Now.DayOfWeek == DayOfWeek.Sunday; }
    }
}
