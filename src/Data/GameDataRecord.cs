namespace Data
{
    // Counters of special blocks and items the player has used, for achievements.
    public class GameDataRecord
    {
        public int firerocketCount;
        public int bombCount;
        public int cubeCount;
        public int treasureCount;
        public int potionCount;
        public int shufflerCount;
    }
}
