/*
 * Bobs this object endlessly between 0.2 units below and 0.2 units above its current local y with
 * a yoyo tween started by SetData. It kills that tween by instance id when the object is disabled.
 */
using Holoville.HOTween;
using UnityEngine;

public class TutorialArrowHandler : MonoBehaviour, IWidget
{
    public void SetData()
    {
        Play();
        DoDataExchange();
    }

    public void DoDataExchange()
    {
    }

    void OnDisable()
    {
        Stop();
    }

    void Play()
    {
        Vector3 pos = transform.localPosition;

        transform.localPosition = new Vector3(pos.x, pos.y - 0.2f, pos.z);
        HOTween.To(transform, 1f, new TweenParms().Prop("localPosition", new Vector3(pos.x, pos.y + 0.2f, pos.z)).Loops(-1, LoopType.Yoyo).Id(gameObject.GetInstanceID().ToString()));
    }

    void Stop()
    {
        HOTween.Kill(gameObject.GetInstanceID().ToString());
    }
}
