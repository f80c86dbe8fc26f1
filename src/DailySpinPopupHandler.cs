using UnityEngine;
using System;
using System.Collections;

// The daily spin, offered once a day after the seven-day reward; showing it uses the day's chance.
// One spin an opening: a random prize of the seven-day calendar's goes to the Wallet, shows, and the popup closes.
public class DailySpinPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField]
    private Camera cam;

    [SerializeField]
    private GameObject curtain;

    public tk2dSprite currentItem;
    public TMPro.TextMeshPro count;

    // The seven-day calendar's prizes (DailyPopupHandler), read by the same index.
    private string[] itemNames = new string[] { "jewelcoin", "jewelcoin", "item_drill", "jewelcoin", "jewelcoin", "booster_bomb", "jewelcoin" };
    private int[] rewardCounts = new int[] { 5, 7, 1, 10, 13, 2, 20 };

    private bool isSpun;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup", false);
        isSpun = false;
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

    private void OnClickSpin()
    {
        if (isSpun) return;
        isSpun = true;
        BMSoundHelper.Play("button_click", false);
        int index = UnityEngine.Random.Range(0, itemNames.Length);
        PriveLio.Wallet.Gain(itemNames[index], rewardCounts[index], "DAILY_SPIN");
        PriveLio.Wallet.Save();
        currentItem.spriteName = itemNames[index];
        count.text = "X" + rewardCounts[index];
        StartCoroutine(CoClose());
    }

    private IEnumerator CoClose()
    {
        yield return new WaitForSeconds(0.6f);
        Scene.ClosePopup("DailySpinPopup", true);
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
