/*
 * The top of the game data tree that DataContainer loads. The star totals and the furthest
 * unlocked level are found by walking levelData and reading each level's saved record.
 */
namespace Data
{
	public class Root
	{
		public LevelData[] levelData = new LevelData[0];
		public Achievement[] achievements = new Achievement[0];
		public Options options;
		public Tutorial tutorialdata;
		public GameData gamedata;

		// The level being played; not stored.
		public LevelData currentLevel;

		public int StarCount()
		{
			int count = 0;
			foreach (LevelData level in levelData)
			{
				// Each record access reads that level's PlayerPrefs entry.
				count += level.record.starCount;
			}
			return count;
		}

		public int ThreeStarCount()
		{
			int count = 0;
			foreach (LevelData level in levelData)
			{
				if (level.record.starCount >= 3)
				{
					count++;
				}
			}
			return count;
		}

		// Index of the furthest unlocked level.
		public int LastLevel()
		{
			// Returns 0 when no level is unlocked or the list is empty, and the highest unlocked
			// index even if locked levels come before it.
			int last = 0;
			for (int i = 0; i < levelData.Length; ++i)
			{
				if (!levelData[i].record.locked)
				{
					last = i;
				}
			}
			return last;
		}
	}
}
