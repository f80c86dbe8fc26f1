namespace Data
{
	public class Root
	{
		public LevelData[] levelData;
		public Achievement[] achievements;
		public Options options;
		public Tutorial tutorialdata;
		public GameData gamedata;
	}
}
