// Stand-in for HOTween's Holoville.HOTween.Tweener: moves the named members of one target over its duration.
using System.Collections.Generic;

namespace Holoville.HOTween
{
    public class Tweener : ABSTweenComponent
    {
        private readonly object target;
        private readonly float duration;
        private readonly bool isFrom;
        private readonly List<TweenProp> props = new List<TweenProp>();
        private bool started;

        internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
        {
            this.target = target;
            this.duration = duration;
            this.isFrom = isFrom;
            Setup(parms.id, parms.loops, parms.loopType, parms.onComplete);
            foreach (TweenProp prop in parms.props)
            {
                props.Add(new TweenProp(prop.name, prop.value, prop.relative));
            }
            if (isFrom)
            {
                Startup();
                Goto(0f);
            }
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal override bool HasTarget(object target)
        {
            return ReferenceEquals(this.target, target);
        }

        internal override bool IsDead()
        {
            UnityEngine.Object unityObject = target as UnityEngine.Object;
            return ReferenceEquals(target, null) || (!ReferenceEquals(unityObject, null) && unityObject == null);
        }

        internal override void Goto(float time)
        {
            if (!started)
            {
                Startup();
            }
            float factor = duration > 0f ? time / duration : 1f;
            foreach (TweenProp prop in props)
            {
                prop.Apply(target, factor);
            }
        }

        // Reads the start values, at the first update as HOTween does (From tweens at creation).
        private void Startup()
        {
            started = true;
            foreach (TweenProp prop in props)
            {
                prop.Startup(target, isFrom);
            }
        }
    }
}
