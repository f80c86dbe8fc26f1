/*
 * Fills a scrolling list with one QuestHandler widget per achievement and refreshes them each time
 * the popup opens. A reward can be collected only when its achievement is met and not yet
 * collected; collecting it marks the record, saves it, and adds jewelcoin to the Wallet before the
 * list refreshes. The social button signs in and then syncs achievements, passing the achievements
 * view as the callback.
 */
using UnityEngine;
using System.Collections.Generic;

// Lists the achievements as QuestHandler widgets; a won reward is collected into the Wallet once; Social signs in and reports them.
public class AchievementPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField]
    private Camera cam;

    [SerializeField]
    private GameObject curtain;

    public GameObject contents;

    List<QuestHandler> widgets = new List<QuestHandler>();

    public void DoDataExchange()
    {
        Data.Achievement[] achievements = DataContainer<Data.Root>.Data.achievements;
        for (int i = 0; i < achievements.Length; i++)
        {
            // Widgets are created only when there are more achievements than widgets, so later
            // refreshes reuse the existing ones.
            if (widgets.Count <= i)
            {
                QuestHandler widget = Widget.Create<QuestHandler>();
                widget.transform.parent = contents.transform;
                // Each row sits 1.5 units below the last; achievement 2 is placed at y = -3.
                widget.transform.localPosition = new Vector3(0f, -1.5f * i, -1f);
                // The name gets a three-digit index prefix, for example "002." followed by the
                // widget's name.
                widget.name = string.Format("{0:D3}.{1}", i, widget.name);
                widgets.Add(widget);
            }
            widgets[i].SetData(achievements[i], gameObject);
        }
    }

    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup", false);
        DoDataExchange();
    }

    public void OnLeavePopup()
    {
    }

    public void OnWillLeavePopup()
    {
        BMSoundHelper.Play("popdown", false);
    }

    public void OnClickGetCoin(Data.Achievement achievement)
    {
        // A record that is not met, or whose reward was already collected, does nothing, so
        // repeated clicks never pay twice.
        if (!achievement.record.isSuccess || achievement.record.isRecive)
        {
            return;
        }

        BMSoundHelper.Play("button_click", false);
        // The collected flag is set and saved before the coins are added to the Wallet.
        achievement.record.isRecive = true;
        achievement.SaveContext();
        PriveLio.Wallet.Gain("jewelcoin", achievement.reward, null);
        PriveLio.Wallet.Save();
        DoDataExchange();
    }

    private void OnClickSocial()
    {
        BMSoundHelper.Play("button_click", false);
        // The success flag is ignored, so SyncSocial runs whether or not sign-in succeeded.
        Social.localUser.Authenticate(success => JewelPopAchievement.SyncSocial(Social.ShowAchievementsUI));
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("AchievementPopup", null);
    }

    private void OnEscape()
    {
        Scene.ClosePopup("AchievementPopup", null);
    }
}
