/*
 * Shows the weekend sale popup, playing sounds when it opens and closes. The store button queues
 * the store popup before closing this one, so the store opens next.
 */
using UnityEngine;

public class WeekendSalePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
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

    private void OnClickStore()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.QueuePopup("StorePopup");
        Scene.ClosePopup("WeekendSalePopup", false);
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("WeekendSalePopup", false);
    }

    /// <summary>
    /// Escape closes the popup like the close button but without the click sound.
    /// </summary>
    private void OnEscape()
    {
        Scene.ClosePopup("WeekendSalePopup", false);
    }
}
