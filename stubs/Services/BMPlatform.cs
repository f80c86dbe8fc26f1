// Stand-in for the maker's platform info BMPlatform: the app id comes from the APP_ID setting.
using System;

public static class BMPlatform
{
    public static string appID
    {
        get
        {
            string id = Environment.GetEnvironmentVariable("APP_ID");
            return string.IsNullOrEmpty(id) ? "0" : id;
        }
    }
}
