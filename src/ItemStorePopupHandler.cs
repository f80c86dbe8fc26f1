using UnityEngine;

// Shown when an item (the UseItem param) runs out; no price is known, so it closes with false.
public class ItemStorePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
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
        Scene.ClosePopup("ItemStorePopup", false);
    }

    private void OnEscape()
    {
        Scene.ClosePopup("ItemStorePopup", false);
    }
}
