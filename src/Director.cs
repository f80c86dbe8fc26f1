using UnityEngine;

// Root of the Unity scene "Play": opens the title and plays the background music.
public class Director : SingletonMonoBehaviour<Director>
{
    public bool isEdit;
    public bool isClearReward = true;
    public string bgmName = "mainscene";

    void Start()
    {
        BGMSetting();
        Scene.ChangeTo("MainScene");
    }

    public void BGMSetting()
    {
        BMSoundHelper.Play(bgmName, true);
    }

    public void BGMStop()
    {
        BMSoundHelper.Stop(bgmName);
    }
}
