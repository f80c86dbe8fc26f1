namespace Data
{
	public class Tutorial
	{
		public string key;

		TutorialRecord _record;
		string _recordText;

		// The player's tutorial state, kept in PlayerPrefs under key.
		public TutorialRecord record
		{
			get { return RecordStore.Load(key, ref _record, ref _recordText); }
		}

		public void SaveContext()
		{
			RecordStore.Save(key, record, ref _recordText);
		}
	}
}
