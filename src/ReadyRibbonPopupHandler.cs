/*
 * Plays the popup sound on entry and starts a coroutine that closes the ribbon after 1.5 seconds
 * with a null result.
 */
using UnityEngine;
using System.Collections;

// Banner shown as a level starts (param: the LevelData); it closes itself.
public class ReadyRibbonPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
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
        StartCoroutine(CoClose());
    }

    public void OnLeavePopup()
    {
    }

    private IEnumerator CoClose()
    {
        // WaitForSeconds counts scaled time, so a Time.timeScale of zero holds the ribbon open.
        yield return new WaitForSeconds(1.5f);
        Scene.ClosePopup("ReadyRibbonPopup", null);
    }
}
