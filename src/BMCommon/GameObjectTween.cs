/*
 * Adds two HOTween effects to GameObjects: a rotation shake and a scale pulse.
 */
using UnityEngine;
using Holoville.HOTween;

namespace BMCommon
{
    // Tween shortcuts on a GameObject: a rotation shake and a scale bounce.
    public static class GameObjectTween
    {
        public static void ShakeRot(this GameObject go, float duration = 0.5f, float angle = 15f)
        {
            // Each of the 4 yoyo loops takes a quarter of the duration, so the shake lasts the
            // whole duration and ends on an even loop. The target is an absolute z angle, not an
            // offset from the current one.
            HOTween.To(go.transform, duration / 4, new TweenParms().Prop("localEulerAngles", new Vector3(0, 0, angle)).Loops(4, LoopType.Yoyo));
        }

        public static void Bounce(this GameObject go, float amount, int loops, float duration)
        {
            // The target is the current scale times (1 + amount), so an amount of 0.1 takes a
            // scale of 1 to 1.1; each loop lasts the full duration.
            HOTween.To(go.transform, duration, new TweenParms().Prop("localScale", go.transform.localScale * (1 + amount)).Loops(loops, LoopType.Yoyo));
        }
    }
}
