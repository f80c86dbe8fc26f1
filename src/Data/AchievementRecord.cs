namespace Data
{
    // Whether an achievement is met, its reward collected and it is reported to Social.
    public class AchievementRecord
    {
        public bool isSuccess;
        public bool isRecive;
        public bool isRegist;
    }
}
