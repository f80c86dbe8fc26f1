using UnityEngine;
using System;

// The daily spin, offered once a day after the seven-day reward; showing it uses the day's chance. No prize list is known, so it only closes.
public class DailySpinPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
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
        PlayerPrefs.SetString("DAILYSPIN_TIME", DateTime.Now.ToString("yyyy/MM/dd"));
        PlayerPrefs.Save();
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
        Scene.ClosePopup("DailySpinPopup", false);
    }

    private void OnEscape()
    {
        Scene.ClosePopup("DailySpinPopup", false);
    }
}
