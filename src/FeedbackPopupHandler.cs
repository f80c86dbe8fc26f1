/*
 * Runs the feedback popup with popup and popdown sounds around it; the close button and escape
 * both end it through Scene.ClosePopup with a null result, so the caller gets no answer.
 */
using UnityEngine;

// Feedback request after a "not really" answer; it only closes.
public class FeedbackPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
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

    private void OnClickClose()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("FeedbackPopup", null);
    }

    private void OnEscape()
    {
        Scene.ClosePopup("FeedbackPopup", null);
    }
}
