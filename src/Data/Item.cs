/*
 * Holds a level's set of boolean flags plus a key; LevelData.item holds one.
 */
namespace Data
{
	public class Item
	{
		public bool isMarshmallowPop;
		public bool isCandyCorn;
		public bool isRocketChocolate;
		public bool isUfo;
		public bool isPalletCookie;
		public string key;
	}
}
