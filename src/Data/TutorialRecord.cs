/*
 * Holds the player's tutorial, rating and unlock flags, saved as JSON by Tutorial through
 * RecordStore.
 */
namespace Data
{
    // The player's tutorial, item unlock and rating state.
    public class TutorialRecord
    {
        /// <summary>
        /// A fresh record, created when nothing is saved yet, starts with this set to true.
        /// </summary>
        public bool isFirstSession = true;
        public bool isShowedTutorial;
        public bool isReviewed;
        public int ratePopupCount;
        public bool isUnlockHammer;
        public bool isUnlockFirerocketCol;
        public bool isUnlockFirerocketRow;
        public bool isUnlockCrystalCube;
        public bool isUnlockShuffle;
    }
}
