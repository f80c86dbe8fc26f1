// Stand-in for HOTween's Holoville.HOTween.Sequence: plays tweens placed on one timeline; created paused until Play.
using System;
using System.Collections.Generic;

namespace Holoville.HOTween
{
    public class Sequence : ABSTweenComponent
    {
        private readonly List<ABSTweenComponent> items = new List<ABSTweenComponent>();
        private readonly List<float> starts = new List<float>();
        private float duration;

        public Sequence(SequenceParms parms)
        {
            Setup(parms.id, parms.loops, parms.loopType, parms.onComplete);
            playing = false;
            HOTween.Add(this);
        }

        internal override float Duration
        {
            get { return duration; }
        }

        public float Append(ABSTweenComponent twMember)
        {
            return Insert(duration, twMember);
        }

        public float Insert(float time, ABSTweenComponent twMember)
        {
            HOTween.Remove(twMember);
            int index = 0;
            while (index < starts.Count && starts[index] <= time)
            {
                index++;
            }
            items.Insert(index, twMember);
            starts.Insert(index, time);
            duration = Math.Max(duration, time + twMember.Length);
            return duration;
        }

        public void Play()
        {
            playing = true;
        }

        internal override bool HasTarget(object target)
        {
            return items.Exists(item => item.HasTarget(target));
        }

        internal override bool IsDead()
        {
            return items.Count > 0 && items.TrueForAll(item => item.IsDead());
        }

        // Items that have begun are placed in start order, so a later item on the same member wins.
        internal override void Goto(float time)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (starts[i] <= time && !items[i].IsDead())
                {
                    items[i].Render(Math.Min(time - starts[i], items[i].Length));
                }
            }
        }
    }
}
