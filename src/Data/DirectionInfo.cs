/*
 * Holds one cell's flow direction as an int, read through DirectionType.
 */
namespace Data
{
	public class DirectionInfo
	{
		public int directionType;
	}
}
