namespace Data
{
	public class Tutorial
	{
		public string key;
	}
}
