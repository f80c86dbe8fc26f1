/*
 * Holds only a key.
 */
namespace Data
{
	public class Options
	{
		public string key;
	}
}
