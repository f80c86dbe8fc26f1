/*
 * Handles the lost daily match with popup and popdown sounds, passing a bool to Scene.ClosePopup
 * as the player's choice.
 */
using UnityEngine;

// Daily match lost: true replays, false returns to the map.
public class MatchFailPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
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

    private void OnClickReplay()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("MatchFailPopup", true);
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("MatchFailPopup", false);
    }

    private void OnEscape()
    {
        // Escape passes false like the close button, taking the return-to-map path rather than a
        // replay, and unlike the buttons it plays no click.
        Scene.ClosePopup("MatchFailPopup", false);
    }
}
