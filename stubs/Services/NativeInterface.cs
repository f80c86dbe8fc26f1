// Stand-in for the maker's native call wrapper NativeInterface: quitting quits the app.
using UnityEngine;

public static class NativeInterface
{
    public static void ApplicationQuit()
    {
        Application.Quit();
    }
}
