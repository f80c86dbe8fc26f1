/*
 * Describes one block on a board cell: its type, colour, detail and life, as plain ints.
 */
namespace Data
{
	public class BlockInfo
	{
		public int blockType;
		public int blockColor;
		public int detailType;
		public int blockLife;

		public BlockInfo()
		{
		}

		/// <summary>
		/// Life and colour default to 0, and colour 0 means a random colour.
		/// </summary>
		public BlockInfo(int blockType, int detailType, int blockLife = 0, int blockColor = 0)
		{
			this.blockType = blockType;
			this.detailType = detailType;
			this.blockLife = blockLife;
			this.blockColor = blockColor;
		}
	}
}
