// Stand-in for Playtomic's PlayerScore: one leaderboard entry.
namespace Playtomic
{
    public class PlayerScore
    {
        public string playername;
        public string playerid;
        public long points;
        public string table;
        public PDictionary fields = new PDictionary();
        public bool allowduplicates;
    }
}
