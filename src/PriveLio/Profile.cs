namespace PriveLio
{
    // Build profile switches: a release build has cheats off.
    public static class Profile
    {
        public static bool IsEnableCheat = false;
    }
}
