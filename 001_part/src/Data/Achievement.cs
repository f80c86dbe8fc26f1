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
	}
}
