/*
 * Celebrates a won daily match: it opens with the clear sound instead of popup, ends with popdown,
 * and always returns true.
 */
using UnityEngine;

// Daily match won (param: the day's clear count); it only closes.
public class MatchClearPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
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
        BMSoundHelper.Play("clear", false);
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
        Scene.ClosePopup("MatchClearPopup", true);
    }

    private void OnEscape()
    {
        // Escape also passes true, so dismissing counts the same as pressing OK.
        Scene.ClosePopup("MatchClearPopup", true);
    }
}
