using UnityEngine;
using Data;

public class MissionIconHandler : MonoBehaviour, IWidget {
	public tk2dSprite sprite;
	BroochHandler brooch;
	ChameleonHandler chameleon;

	public MissionIconHandler() { }

	public void SetData(Data.MissionInfo missionInfo, int life = 0)
	{
		// Old child icons are destroyed on each call, but the fields are not cleared, so the null
		// checks rely on Unity's destroyed-object comparison.
		if (brooch != null)
			Destroy(brooch.gameObject);

		if (chameleon != null)
			Destroy(chameleon.gameObject);

		sprite.spriteName = BlockSpriteName.GetMissionName(missionInfo);

		if (missionInfo.missionType == 1) {
			// Only mission type 1 with type 4 adds an extra child: detailType 5 gets a brooch and
			// detailType 7 gets a chameleon.
			if (missionInfo.type == 4 && missionInfo.detailType == 5) {
				BroochHandler layer = Widget.Create<BroochHandler>();
				layer.transform.parent = this.transform;
				layer.transform.localPosition = Vector3.zero + Vector3.back * 0.1f;
				layer.name = "brooch";
				layer.transform.localScale = Vector3.one;

				brooch = layer;
				brooch.SetData(missionInfo.blockLife);
				brooch.SetFullColor();
			}

			if (missionInfo.type == 4 && missionInfo.detailType == 7) {
				ChameleonHandler layer = Widget.Create<ChameleonHandler>();
				layer.transform.parent = this.transform;
				layer.transform.localPosition = Vector3.zero + Vector3.back * 0.1f;
				layer.name = "chameleon";
				layer.transform.localScale = Vector3.one;

				chameleon = layer;
			}
		}
	}
		
	public void DoDataExchange()
	{
	}
}
