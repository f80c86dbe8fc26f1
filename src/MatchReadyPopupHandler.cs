/*
 * Offers the daily match with popup and popdown sounds and returns a bool through Scene.ClosePopup
 * as the player's decision.
 */
using UnityEngine;

// Offers the daily match against Mevil: true plays it.
public class MatchReadyPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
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

    private void OnClickPlay()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("MatchReadyPopup", true);
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("MatchReadyPopup", false);
    }

    private void OnEscape()
    {
        // Escape declines like the close button, passing false without the click sound, so within
        // this class true comes only from the play handler.
        Scene.ClosePopup("MatchReadyPopup", false);
    }
}
