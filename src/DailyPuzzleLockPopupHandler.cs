/*
 * Plays open and close sounds for a popup that only closes itself, with a null result, from the
 * close button or from escape.
 */
using UnityEngine;

public class DailyPuzzleLockPopupHandler : MonoBehaviour, IPopupWnd
{
	[SerializeField]
	private tk2dCamera cam;
	
	[SerializeField]
	private GameObject curtain;

	public void DoDataExchange()
	{
		
	}
	
	public void OnEnterPopup(object param)
	{
		BMSoundHelper.Play("popup");
	}

	public void OnLeavePopup()
	{

	}
	
	public void OnWillLeavePopup()
	{
		BMSoundHelper.Play("popdown");
	}
	
	private void OnClickClose()
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup ("DailyPuzzleLockPopup", null);
	}

	private void OnEscape()
	{
		Scene.ClosePopup ("DailyPuzzleLockPopup", null);
	}
}
