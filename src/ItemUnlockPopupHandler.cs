/*
 * Shows the unlock notice with popup and popdown sounds; the close button and escape both call
 * Scene.ClosePopup with null, so nothing is returned to the caller.
 */
using UnityEngine;

// Announces a newly unlocked item (the UseItem param); it only closes.
public class ItemUnlockPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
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
        Scene.ClosePopup("ItemUnlockPopup", null);
    }

    private void OnEscape()
    {
        // Escape skips the click sound that the button plays.
        Scene.ClosePopup("ItemUnlockPopup", null);
    }
}
