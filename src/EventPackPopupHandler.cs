/*
 * Runs the event pack offer: opening plays the popup sound and the closing step plays popdown,
 * while each close path, the store button included, hands false to Scene.ClosePopup. The store
 * handler queues StorePopup before it closes this popup, so the caller gets no purchase result
 * from here.
 */
using UnityEngine;

// Event (valentine) pack offer: the store button opens the store; billing is unpaid, so it closes with false.
public class EventPackPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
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
        Scene.ClosePopup("EventPackPopup", false);
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("EventPackPopup", false);
    }

    private void OnEscape()
    {
        Scene.ClosePopup("EventPackPopup", false);
    }
}
