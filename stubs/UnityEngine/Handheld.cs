// Stand-in for Unity's engine (UnityEngine.Handheld): the device's spinner, which shows nothing here.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void StartActivityIndicator() { }
    }
}
