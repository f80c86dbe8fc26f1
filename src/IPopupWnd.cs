// The root component of a popup opened by Scene.ShowPopup or Scene.QueuePopup.
public interface IPopupWnd
{
    void OnEnterPopup(object param);
    void OnLeavePopup();
}
