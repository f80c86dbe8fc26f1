/*
 * Pauses play behind a popup with popup and popdown sounds, returning a bool through
 * Scene.ClosePopup.
 */
using UnityEngine;

// Pause during play: true resumes, false quits the level.
public class PausePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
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

    private void OnClickResume()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("PausePopup", true);
    }

    private void OnClickQuit()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("PausePopup", false);
    }

    private void OnEscape()
    {
        // Escape passes true, the resume result, not the quit result, so dismissing resumes play
        // instead of leaving the level.
        Scene.ClosePopup("PausePopup", true);
    }
}
