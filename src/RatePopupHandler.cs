/*
 * Asks for a review with popup and popdown sounds; every path closes with a null result, and only
 * the rate handler writes to the saved tutorial record.
 */
using UnityEngine;

// Asks for a store review; rating marks the game reviewed so the question stops.
public class RatePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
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

    private void OnClickRate()
    {
        BMSoundHelper.Play("button_click", false);
        // The flag is set before SaveContext so that the saved record includes it; closing or
        // escaping leaves it unset.
        DataContainer<Data.Root>.Data.tutorialdata.record.isReviewed = true;
        DataContainer<Data.Root>.Data.tutorialdata.SaveContext();
        Scene.ClosePopup("RatePopup", null);
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("RatePopup", null);
    }

    private void OnEscape()
    {
        Scene.ClosePopup("RatePopup", null);
    }
}
