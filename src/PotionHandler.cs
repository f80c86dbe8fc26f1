/*
 * Widget with no state; SetData only calls the empty DoDataExchange.
 */
using UnityEngine;

public class PotionHandler : MonoBehaviour, IWidget {
	public PotionHandler() { }

	public void SetData()
	{
		DoDataExchange();
	}
		
	public void DoDataExchange()
	{
	}
}
