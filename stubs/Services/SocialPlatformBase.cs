// Stand-in for the maker's social wrapper SocialPlatformBase: the platform key of an achievement or leaderboard is its own id.
namespace PriveLio.Context
{
    public class SocialPlatformBase
    {
        public static string GetSocialKey(string key)
        {
            return key;
        }
    }
}
