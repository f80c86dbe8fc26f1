/*
 * Plays popup and popdown sounds around the question and passes the chosen RateType to
 * Scene.ClosePopup as the result.
 */
using UnityEngine;

// Asks whether the player is having fun: closes with RateType.REALLY or RateType.NOTREALLY.
public class HavingFunPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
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

    /// <summary>
    /// No OnEscape method is defined here, so each close from this class carries one of the two
    /// answers.
    /// </summary>
    private void OnClickReally()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("HavingFunPopup", RateType.REALLY);
    }

    private void OnClickNotReally()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("HavingFunPopup", RateType.NOTREALLY);
    }
}
