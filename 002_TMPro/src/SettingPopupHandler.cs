using UnityEngine;

// Settings popup; it only closes.
public class SettingPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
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
        Scene.ClosePopup("SettingPopup", null);
    }

    private void OnEscape()
    {
        Scene.ClosePopup("SettingPopup", null);
    }
}
