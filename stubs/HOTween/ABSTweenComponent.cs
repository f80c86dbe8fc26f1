// Stand-in for HOTween's ABSTweenComponent: the time, loops, id and completion shared by Tweener and Sequence.
using System;

namespace Holoville.HOTween
{
    public abstract class ABSTweenComponent
    {
        internal string id;
        internal int loops = 1;
        internal LoopType loopType;
        internal Action onComplete;
        internal bool killed;
        internal bool playing = true;
        private float elapsed;

        internal abstract float Duration { get; }

        internal abstract bool HasTarget(object target);

        internal abstract bool IsDead();

        internal abstract void Goto(float time);

        internal void Setup(string id, int loops, LoopType loopType, Action onComplete)
        {
            this.id = id;
            this.loops = loops;
            this.loopType = loopType;
            this.onComplete = onComplete;
        }

        // Total time of all loops; infinite loops count one.
        internal float Length
        {
            get { return Duration * Math.Max(loops, 1); }
        }

        internal void Update(float deltaTime)
        {
            if (!playing)
            {
                return;
            }
            if (IsDead())
            {
                Kill();
                return;
            }
            elapsed += deltaTime;
            if (loops > 0 && elapsed >= Duration * loops)
            {
                Complete();
                return;
            }
            Render(elapsed);
        }

        // Places the tween at a time counted over all its loops.
        internal void Render(float time)
        {
            float duration = Duration;
            int loop = duration > 0 ? (int)(time / duration) : 0;
            float local = time - loop * duration;
            if (loops > 0 && loop >= loops)
            {
                loop = loops - 1;
                local = duration;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                local = duration - local;
            }
            Goto(local);
        }

        // Infinite loops are not completed, as in HOTween.
        internal void Complete()
        {
            if (killed || loops < 0)
            {
                return;
            }
            if (!IsDead())
            {
                Render(Duration * loops);
            }
            Kill();
            if (onComplete != null)
            {
                onComplete();
            }
        }

        internal void Kill()
        {
            killed = true;
            HOTween.Remove(this);
        }
    }
}
