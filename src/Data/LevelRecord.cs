namespace Data
{
    // The player's progress on one level.
    public class LevelRecord
    {
        public bool locked = true;
        public bool isClear;
        public int starCount;
        public int bestScore;
        public int failCount;
        public bool isShowTutorial = true;
    }
}
