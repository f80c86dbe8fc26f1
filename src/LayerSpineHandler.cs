/*
 * Holds a pooled dust ball for a TRAP_DUST layer. SetData takes one from the "DustPool" pool on
 * first use, parents it here with zero position and unit scale, and restarts its idle loop; other
 * layer types hand it back.
 */
using UnityEngine;
using Data;

public class LayerSpineHandler : MonoBehaviour, IWidget {
	[HideInInspector]
	public DustPoolHandler dustSpine;

	public LayerSpineHandler() { }

	public void SetData(Data.LayerInfo _info)
	{
		if (_info.layerType == (int)LayerType.TRAP_DUST) {
			if (dustSpine == null) {
				DustPoolHandler item = BMPool.GetItem<DustPoolHandler>("DustPool");
				item.transform.parent = this.transform;
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
				
				dustSpine = item;
				dustSpine.SetData();
			} else {
				dustSpine.transform.parent = this.transform;
				dustSpine.transform.localPosition = Vector3.zero;
				dustSpine.transform.localScale = Vector3.one;
				dustSpine.SetData();
			}
		} else {
			// Detaching before Abandon keeps the pooled object from staying under this handler or
			// being destroyed with it.
			dustSpine.transform.parent = null;
			BMPool.Abandon(dustSpine.gameObject);
			dustSpine = null;
		}

		DoDataExchange();
	}
		
	public void DoDataExchange()
	{
	}

	public void Destroy()
	{
		if (dustSpine != null) {
			dustSpine.transform.parent = null;
			BMPool.Abandon(dustSpine.gameObject);
			dustSpine = null;
		}
	}
}
