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
	}
}
