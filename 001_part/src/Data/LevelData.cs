namespace Data
{
	public class LevelData
	{
		public int stage;
		public Item item;
		public int touchLimit;
		public int[] starCondition;
		public LayerInfo[] layerInfo;
		public BlockInfo[] blockInfo;
		public DirectionInfo[] directionInfo;
		public MissionInfo[] missionInfo;
		public SpawnInfo[] spawnInfo;
		public int[] rate;
		public int[] easyRate;
		public int magicpotType;
		public int cobraType;
		public string key;

		LevelRecord _record;
		string _recordText;

		// The player's progress on this level, kept in PlayerPrefs under key.
		public LevelRecord record
		{
			get { return RecordStore.Load(key, ref _record, ref _recordText); }
		}

		public void SaveContext()
		{
			RecordStore.Save(key, record, ref _recordText);
		}
	}
}
