/*
 * Shows the level number and three booster toggles before a level starts. OnEnterPopup resets the
 * choices, each booster handler flips one flag and its check mark, and every close path returns
 * the start decision together with the same boosters array.
 */
using UnityEngine;
using TMPro;

// Level start (param: the LevelData): closes with object[] { bool isStart, bool[3] boosters chosen }.
public class ReadyPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField]
    private Camera cam;

    [SerializeField]
    private GameObject curtain;

    public TextMeshPro levelNumber;
    public GameObject[] boosterChecks;

    /// <summary>
    /// ToggleBooster indexes both this array and boosterChecks with 0 to 2, so boosterChecks needs
    /// at least three entries.
    /// </summary>
    bool[] boosters = new bool[3];

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup", false);
        Data.LevelData level = (Data.LevelData)param;
        LocaleManager.SetFont(levelNumber);
        levelNumber.text = string.Format("{0} {1}", LocaleManager.GetString("m_level"), level.stage + 1);

        // A fresh array is made each time, so a result handed out by an earlier close is not
        // changed by later toggles.
        boosters = new bool[3];
        for (int i = 0; i < boosterChecks.Length; i++)
        {
            boosterChecks[i].SetActive(false);
        }
    }

    public void OnLeavePopup()
    {
    }

    public void OnWillLeavePopup()
    {
        BMSoundHelper.Play("popdown", false);
    }

    private void ToggleBooster(int i)
    {
        BMSoundHelper.Play("button_click", false);
        boosters[i] = !boosters[i];
        boosterChecks[i].SetActive(boosters[i]);
    }

    private void OnClickBooster1()
    {
        ToggleBooster(0);
    }

    private void OnClickBooster2()
    {
        ToggleBooster(1);
    }

    private void OnClickBooster3()
    {
        ToggleBooster(2);
    }

    private void OnClickStart()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("ReadyPopup", new object[] { true, boosters });
    }

    private void OnClickClose()
    {
        BMSoundHelper.Play("button_click", false);
        // Closing still passes the boosters chosen, with false first.
        Scene.ClosePopup("ReadyPopup", new object[] { false, boosters });
    }

    private void OnEscape()
    {
        Scene.ClosePopup("ReadyPopup", new object[] { false, boosters });
    }
}
