/*
 * Defines one achievement and tracks its progress. The player's record of it is loaded from and
 * saved to PlayerPrefs under key. percent counts toward successcount, using the counter that
 * successtarget names.
 */
namespace Data
{
	public class Achievement
	{
		public string name;
		public string successtarget;
		public int successcount;
		public int reward;
		public string title;
		public string achievedDesc;
		public string unAchievedDesc;
		public string achievementkey;
		public string key;

		AchievementRecord _record;
		string _recordText;

		// The player's state of this achievement, kept in PlayerPrefs under key.
		public AchievementRecord record
		{
			get { return RecordStore.Load(key, ref _record, ref _recordText); }
		}

		public void SaveContext()
		{
			RecordStore.Save(key, record, ref _recordText);
		}

		// Progress toward successcount in percent, from the counter that successtarget names.
		public int percent
		{
			get
			{
				// A met record, or a successcount of zero or less, reports 100; this also avoids
				// dividing by zero.
				if (record.isSuccess || successcount <= 0)
				{
					return 100;
				}
				Root root = DataContainer<Root>.Data;
				int count = 0;
				switch (successtarget)
				{
					case "star": count = root.StarCount(); break;
					case "3stars": count = root.ThreeStarCount(); break;
					case "firerocket": count = root.gamedata.record.firerocketCount; break;
					case "bomb": count = root.gamedata.record.bombCount; break;
					case "cube": count = root.gamedata.record.cubeCount; break;
					case "treasure": count = root.gamedata.record.treasureCount; break;
					case "potion": count = root.gamedata.record.potionCount; break;
					case "shuffler": count = root.gamedata.record.shufflerCount; break;
					// For "fail", only the failCount of the current level is used, and it is 0
					// when no level is set. An unknown target leaves count at 0, which gives 0%.
					case "fail": count = root.currentLevel == null ? 0 : root.currentLevel.record.failCount; break;
				}
				// Integer division: 7 of 20 gives 35, and 25 of 20 is capped at 100.
				return System.Math.Min(100, count * 100 / successcount);
			}
		}
	}
}
