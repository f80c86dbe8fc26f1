// Stand-in for Playtomic's PLeaderboardOptions: which table and player to list.
namespace Playtomic
{
    public class PLeaderboardOptions
    {
        public string table;
        public string playerid;
    }
}
