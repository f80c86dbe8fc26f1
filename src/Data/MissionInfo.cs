/*
 * Describes one level mission; the editor copies it to and from MissionConditions field by field.
 */
namespace Data
{
	public class MissionInfo
	{
		public int missionType;
		public int type;
		public int blockColor;
		public int detailType;
		public int missionCount;
		public int blockLife;
	}
}
