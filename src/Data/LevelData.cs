namespace Data
{
	// An absent repeated field reads back as an empty one: the arrays the game reads without a null check start empty.
	public class LevelData
	{
		public int stage;
		public Item item;
		public int touchLimit;
		public int[] starCondition = new int[0];
		public LayerInfo[] layerInfo = new LayerInfo[0];
		public BlockInfo[] blockInfo = new BlockInfo[0];
		public DirectionInfo[] directionInfo = new DirectionInfo[0];
		public MissionInfo[] missionInfo = new MissionInfo[0];
		public SpawnInfo[] spawnInfo;
		public int[] rate = new int[0];
		public int[] easyRate = new int[0];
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
