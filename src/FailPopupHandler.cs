/*
 * Shows the failed level's number and closes with the player's choice through Scene.ClosePopup,
 * with sounds for opening, closing and each button.
 */
using UnityEngine;
using TMPro;

// Level failed (param: object[] { LevelData, bool[] missions cleared }): true replays, false returns to the map.
public class FailPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField]
    private Camera cam;

    [SerializeField]
    private GameObject curtain;

    public TextMeshPro levelNumber;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup", false);
        // Reads element 0 of the object[] param as the LevelData; a param of another shape throws
        // InvalidCastException on this cast.
        Data.LevelData level = (Data.LevelData)((object[])param)[0];
        LocaleManager.SetFont(levelNumber);
        // stage is zero-based, so stage 0 shows as the localized m_level text followed by 1.
        levelNumber.text = string.Format("{0} {1}", LocaleManager.GetString("m_level"), level.stage + 1);
    }

    public void OnLeavePopup()
    {
    }

    public void OnWillLeavePopup()
    {
        BMSoundHelper.Play("popdown", false);
    }

    private void OnClickReplay()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("FailPopup", true);
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("FailPopup", false);
    }

    private void OnEscape()
    {
        Scene.ClosePopup("FailPopup", false);
    }
}
