/*
 * Keeps one cell's layer overlay in step with its layer record and sinker direction.
 * DoDataExchange picks one of three states from layerType: nothing for 0, a Spine dust child for
 * TRAP_DUST, or a sprite child for every other type. It creates a child only when it is missing
 * and otherwise reuses it. The sinker arrow child follows the same create-or-update rule, and all
 * children stay in private fields so later calls can update or remove them.
 */
using UnityEngine;
using Data;

public class LayerHandler : MonoBehaviour, IWidget {
	LayerUpperHandler upper;
	LayerSpineHandler upperSpine;
	SinkerArrowIconHandler arrowIcon;

	public Data.LayerInfo info;
	public BlockSinkerDirection sinkerDirection;

	public void SetData(Data.LayerInfo _info, BlockSinkerDirection _sinkerDirection = BlockSinkerDirection.NONE)
	{
		info = _info;
		sinkerDirection = _sinkerDirection;
		DoDataExchange();
	}
		
	public void DoDataExchange()
	{
		if (info.layerType == 0) {
			if (upper != null) {
				Destroy(upper.gameObject);
				upper = null;
			}

			if (upperSpine != null) {
				// upperSpine.Destroy hands its pooled dust back to BMPool before this GameObject
				// is destroyed, so the pooled object is not destroyed along with it.
				upperSpine.Destroy();
				Destroy(upperSpine.gameObject);
				upperSpine = null;
			}

		} else if (info.layerType == (int)LayerType.TRAP_DUST) {
			if (upper != null) {
				Destroy(upper.gameObject);
				upper = null;
			}

			if (upperSpine == null) {
				LayerSpineHandler layer = Widget.Create<LayerSpineHandler>();
				layer.transform.parent = this.transform;
				// Layer children sit 5 units along -z from this object and the arrow sits 6 units
				// along -z, which gives them a fixed depth order.
				layer.transform.localPosition = Vector3.zero + Vector3.back * 5f;
				layer.name = "upperSpine";
				layer.transform.localScale = Vector3.one;
				
				upperSpine = layer;
				upperSpine.SetData(info);
			} else {
				upperSpine.SetData(info);
			}

		} else {
			if (upperSpine != null) {
				upperSpine.Destroy();
				Destroy(upperSpine.gameObject);
				upperSpine = null;
			}

			if (upper == null) {
				LayerUpperHandler layer = Widget.Create<LayerUpperHandler>();
				layer.transform.parent = this.transform;
				layer.transform.localPosition = Vector3.zero + Vector3.back * 5f;
				layer.name = "upper";
				layer.transform.localScale = Vector3.one;
				
				upper = layer;
				upper.SetData(info);
			} else {
				upper.SetData(info);
			}
		}

		if (sinkerDirection == BlockSinkerDirection.NONE) {
			if (arrowIcon != null) {
				Destroy(arrowIcon.gameObject);
				arrowIcon = null;
			}
		} else {
			if (arrowIcon == null) {
				SinkerArrowIconHandler _arrowIcon = Widget.Create<SinkerArrowIconHandler>();
				_arrowIcon.transform.parent = transform;
				_arrowIcon.transform.localPosition = Vector3.zero + Vector3.back * 6f;
				_arrowIcon.name = "sinkerDirection";
				_arrowIcon.transform.localScale = Vector3.one;

				arrowIcon = _arrowIcon;
				arrowIcon.SetData(sinkerDirection);
			} else {
				arrowIcon.SetData(sinkerDirection);
			}
		}
	}

	/// <summary>
	/// Requires upperSpine to exist, which holds only while the layer type is TRAP_DUST.
	/// </summary>
	public void SetSpineActive(bool isActive)
	{
		upperSpine.gameObject.SetActive(isActive);
	}

	public void Destroy()
	{
		if (upperSpine != null) {
			upperSpine.Destroy();
			Destroy(upperSpine.gameObject);
			upperSpine = null;
		}
	}
}
