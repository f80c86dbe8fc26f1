// Stand-in for HOTween's Holoville.HOTween.SequenceParms: the fluent settings of a Sequence.
using System;

namespace Holoville.HOTween
{
    public class SequenceParms
    {
        internal string id;
        internal int loops = 1;
        internal LoopType loopType;
        internal Action onComplete;

        public SequenceParms Id(string id)
        {
            this.id = id;
            return this;
        }

        public SequenceParms Loops(int loops)
        {
            return Loops(loops, LoopType.Restart);
        }

        public SequenceParms Loops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public SequenceParms OnComplete(Action function)
        {
            onComplete = function;
            return this;
        }
    }
}
