using UnityEngine;

// The GemblastCP offer, another game's: taking it closes with true; the close button and Escape close with false.
public class CPPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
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
        Scene.ClosePopup("CPPopup", true);
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("CPPopup", false);
    }

    private void OnEscape()
    {
        Scene.ClosePopup("CPPopup", false);
    }
}
