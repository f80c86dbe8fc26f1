/*
 * Shows the up or down arrow object for a direction record.
 */
using UnityEngine;
using Data;
using Holoville.HOTween;

public class DirectionHandler : MonoBehaviour, IWidget {
	public GameObject up;
	public GameObject down;
	public Data.DirectionInfo info;

	private bool isEdit = false;
	public DirectionHandler() { }

	public void SetData(Data.DirectionInfo _info)
	{
		info = _info;
		DoDataExchange();
	}

	public void DoDataExchange()
	{
		// Both are hidden first so that a changed type leaves only one visible; any other
		// direction type shows neither.
		up.SetActive(false);
		down.SetActive(false);

		if (info.directionType == (int)DirectionType.UP) {
			up.SetActive(true);
		} else if (info.directionType == (int)DirectionType.DOWN) { 
			down.SetActive(true);
		}
	}
}
