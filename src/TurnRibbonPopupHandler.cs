using UnityEngine;
using System.Collections;

// Banner naming whose turn it is in the daily match (param: true for the player, false for Mevil); it closes itself.
public class TurnRibbonPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField]
    private Camera cam;

    [SerializeField]
    private GameObject curtain;

    public GameObject myTurn;
    public GameObject mevilTurn;

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        BMSoundHelper.Play("popup", false);
        myTurn.SetActive((bool)param);
        mevilTurn.SetActive(!(bool)param);
        StartCoroutine(CoClose());
    }

    public void OnLeavePopup()
    {
    }

    private IEnumerator CoClose()
    {
        yield return new WaitForSeconds(1f);
        Scene.ClosePopup("TurnRibbonPopup", null);
    }
}
