/*
 * Pairs a touch limit with a key.
 */
namespace Data
{
	public class LimitCondition
	{
		public int touchLimit;
		public string key;
	}
}
