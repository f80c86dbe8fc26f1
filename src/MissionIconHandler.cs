/*
 * Draws a mission icon and, for BLOCK missions whose blocker is a brooch or a chameleon, adds a
 * matching child widget on top of the sprite. Each SetData call destroys the overlays from the
 * previous call before it builds new ones.
 */
using UnityEngine;
using Data;

public class MissionIconHandler : MonoBehaviour, IWidget {
	public tk2dSprite sprite;
	BroochHandler brooch;
	ChameleonHandler chameleon;

	public MissionIconHandler() { }

	public void SetData(Data.MissionInfo missionInfo, int life = 0)
	{
		if (brooch != null)
			Destroy(brooch.gameObject);

		if (chameleon != null)
			Destroy(chameleon.gameObject);

		sprite.spriteName = BlockSpriteName.GetMissionName(missionInfo);

		if (missionInfo.missionType == (int)BaseMissionType.BLOCK) {
			// The brooch overlay shows the mission's block life and is drawn in full color, while
			// the chameleon overlay gets no data.
			if (missionInfo.type == (int)BaseBlockType.BLOCKER && missionInfo.detailType == (int)BlockMission.BROOCH) {
				BroochHandler broochIcon = Widget.Create<BroochHandler>();
				broochIcon.transform.parent = this.transform;
				// The overlay sits 0.1 units along -z from the icon sprite.
				broochIcon.transform.localPosition = Vector3.zero + Vector3.back * 0.1f;
				broochIcon.name = "brooch";
				broochIcon.transform.localScale = Vector3.one;

				brooch = broochIcon;
				brooch.SetData(missionInfo.blockLife);
				brooch.SetFullColor();
			}

			if (missionInfo.type == (int)BaseBlockType.BLOCKER && missionInfo.detailType == (int)BlockMission.CHAMELEON) {
				ChameleonHandler chameleonIcon = Widget.Create<ChameleonHandler>();
				chameleonIcon.transform.parent = this.transform;
				chameleonIcon.transform.localPosition = Vector3.zero + Vector3.back * 0.1f;
				chameleonIcon.name = "chameleon";
				chameleonIcon.transform.localScale = Vector3.one;

				chameleon = chameleonIcon;
			}
		}
	}
		
	public void DoDataExchange()
	{
	}
}
