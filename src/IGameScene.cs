// The root component of a game scene opened by Scene.ChangeTo.
public interface IGameScene
{
    void OnEnterScene(object param);
    void OnLeaveScene();
}
