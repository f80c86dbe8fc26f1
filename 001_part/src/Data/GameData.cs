namespace Data
{
	public class GameData
	{
		public string key;
	}
}
