/*
 * Describes one spawn rule of a level; the editor copies it to SpawnConditions and back, and
 * treats a null cols as empty.
 */
namespace Data
{
	public class SpawnInfo
	{
		public int blockType;
		public int detailType;
		public int blockColor;
		public int blockLife;
		public int max;
		public int min;
		public int spawnCount;
		public int interval;
		public int[] cols;
	}
}
