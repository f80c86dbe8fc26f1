/*
 * Runs the quit confirmation: opening plays the popup sound, the closing step plays popdown, and
 * each path ends in Scene.ClosePopup on ExitPopup.
 */
using UnityEngine;

// Asks whether to quit the game: true quits.
public class ExitPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField]
    private Camera cam;

    [SerializeField]
    private GameObject curtain;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup", false);
    }

    public void OnLeavePopup()
    {
    }

    public void OnWillLeavePopup()
    {
        BMSoundHelper.Play("popdown", false);
    }

    private void OnClickOK()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("ExitPopup", true);
    }

    private void OnClickNo()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("ExitPopup", false);
    }

    private void OnEscape()
    {
        // Escape passes false like the No button, so it never quits, and it plays no click sound.
        Scene.ClosePopup("ExitPopup", false);
    }
}
