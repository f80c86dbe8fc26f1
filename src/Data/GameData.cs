namespace Data
{
	public class GameData
	{
		public string key;

		GameDataRecord _record;
		string _recordText;

		// The player's play counters, kept in PlayerPrefs under key.
		public GameDataRecord record
		{
			get { return RecordStore.Load(key, ref _record, ref _recordText); }
		}

		public void SaveContext()
		{
			RecordStore.Save(key, record, ref _recordText);
		}
	}
}
