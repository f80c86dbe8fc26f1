/*
 * Sets the layer sprite from the name BlockSpriteName derives for a layer record.
 */
using UnityEngine;
using Data;

public class LayerUpperHandler : MonoBehaviour, IWidget {
	public tk2dSprite sprite;

	public LayerUpperHandler() { }

	public void SetData(Data.LayerInfo _info)
	{
		sprite.spriteName = BlockSpriteName.GetLayerName(_info);
		DoDataExchange();
	}
		
	public void DoDataExchange()
	{
	}
}
