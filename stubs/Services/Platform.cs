// Stand-in for the maker's platform wrapper PriveLio.Platform: consent state.
namespace PriveLio
{
    public static class Platform
    {
        public static bool IsGDPRAgreed { get; set; }
    }
}
