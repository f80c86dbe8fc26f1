using UnityEngine;
using Facebook.Unity;

// Settings popup: saves progress to the cloud table of the signed-in Facebook user, or syncs it back to a fresh map.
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

    private void OnClickSave()
    {
        BMSoundHelper.Play("button_click", false);
        SetUser();
        PlaytomicLeaderboard.Instance.SaveInfo(message => Debug.Log("SettingPopup: " + message));
    }

    private void OnClickSync()
    {
        BMSoundHelper.Play("button_click", false);
        SetUser();
        PlaytomicLeaderboard.Instance.SyncInfo(message =>
        {
            Debug.Log("SettingPopup: " + message);
            if (message == SYNC_MESSAGE.LOADSUCCESS) Scene.ChangeTo("LevelScene");
        });
    }

    // The cloud table's player is the signed-in Facebook user.
    private void SetUser()
    {
        if (AccessToken.CurrentAccessToken != null)
        {
            PlayerPrefs.SetString("DATASYNC_FB_USERID", AccessToken.CurrentAccessToken.UserId);
        }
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
