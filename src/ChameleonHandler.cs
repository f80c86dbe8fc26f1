/*
 * Marker widget for chameleon blocks, with no data; SetData only calls an empty DoDataExchange.
 */
using UnityEngine;
using PriveLio.Diagnostics;

public class ChameleonHandler : MonoBehaviour, IWidget, IHandlerBase
{
	public void SetData ()
	{
		DoDataExchange ();
	}
	
	public void DoDataExchange ()
	{
	}
}
