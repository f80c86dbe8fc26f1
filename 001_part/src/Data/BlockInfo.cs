namespace Data
{
	public class BlockInfo
	{
		public int blockType;
		public int blockColor;
		public int detailType;
		public int blockLife;
	}
}
