/*
 * Shows an up or down arrow sprite for a sinker direction and bobs it endlessly with a yoyo tween.
 * SetData turns on one sprite, calls Stop to kill both tweens and reset both sprites, then calls
 * Play. Each tween is keyed by its sprite's instance id so that Stop can find it. Any other
 * direction leaves the sprites unchanged.
 */
using Holoville.HOTween;
using UnityEngine;

public class SinkerArrowIconHandler : MonoBehaviour, IWidget
{
    public tk2dSprite up;
    public tk2dSprite down;
    
    public void SetData(BlockSinkerDirection sinkerDirection)
    {
        if (sinkerDirection == BlockSinkerDirection.UP)
        {
            up.gameObject.SetActive(true);
            down.gameObject.SetActive(false);
            // Stop runs first, so the target below is computed from the reset y: 0.774 + 0.076 =
            // 0.85 for the up arrow.
            Stop();
            Play(up, up.transform.localPosition.y + 0.076f);
        }
        else if (sinkerDirection == BlockSinkerDirection.DOWN)
        {
            up.gameObject.SetActive(false);
            down.gameObject.SetActive(true);
            Stop();
            Play(down, down.transform.localPosition.y - 0.076f);
        }
    }

    public void DoDataExchange()
    {

    }

    void Play(tk2dSprite obj, float positionY)
    {
        HOTween.To (obj.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(0f, positionY, 0f)).Loops(-1, LoopType.Yoyo).Id(obj.GetInstanceID().ToString()));
    }

    void Stop()
    {
        HOTween.Kill(up.GetInstanceID().ToString());
        HOTween.Kill(down.GetInstanceID().ToString());
        up.transform.localPosition = new Vector3(0f, 0.774f, 0f);
        down.transform.localPosition = new Vector3(0f, -0.693f, 0f);
    } 
}
