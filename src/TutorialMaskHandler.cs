/*
 * Stores the popup passed to SetData and forwards Touch to that popup's OnClickTouch, passing
 * itself.
 */
using UnityEngine;

public class TutorialMaskHandler : MonoBehaviour, IWidget
{
    TutorialPopupHandler parent;

    public void SetData(TutorialPopupHandler _parent)
    {
        parent = _parent;
        DoDataExchange();
    }

    public void DoDataExchange()
    {
    }

    void Touch()
    {
        parent.OnClickTouch(this);
    }
}
