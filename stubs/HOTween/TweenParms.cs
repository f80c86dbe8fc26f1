// Stand-in for HOTween's Holoville.HOTween.TweenParms: the fluent settings of a Tweener.
using System;
using System.Collections.Generic;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal readonly List<TweenProp> props = new List<TweenProp>();
        internal string id;
        internal int loops = 1;
        internal LoopType loopType;
        internal Action onComplete;

        public TweenParms Prop(string propName, object endValue)
        {
            return Prop(propName, endValue, false);
        }

        public TweenParms Prop(string propName, object endValue, bool isRelative)
        {
            props.Add(new TweenProp(propName, endValue, isRelative));
            return this;
        }

        // Eases are linear in the stand-in.
        public TweenParms Ease(EaseType easeType)
        {
            return this;
        }

        /// <summary>
        /// Amplitude and period are dropped here too; HOTween uses them to shape Back and Elastic
        /// eases.
        /// </summary>
        public TweenParms Ease(EaseType easeType, float amplitude)
        {
            return Ease(easeType);
        }

        public TweenParms Ease(EaseType easeType, float amplitude, float period)
        {
            return Ease(easeType);
        }

        public TweenParms Id(string id)
        {
            this.id = id;
            return this;
        }

        public TweenParms Loops(int loops)
        {
            return Loops(loops, LoopType.Restart);
        }

        public TweenParms Loops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public TweenParms OnComplete(Action function)
        {
            onComplete = function;
            return this;
        }
    }
}
