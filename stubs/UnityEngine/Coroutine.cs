// Stand-in for Unity's engine (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame): a running IEnumerator and what it waits for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int waitFrame;
        double resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal void Stop() { done = true; }

        // Whether it may go on now, in the update pass or at the end of the frame.
        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (wait is WaitForEndOfFrame) return endOfFrame && Time.frameCount >= waitFrame;
            if (endOfFrame || Time.frameCount <= waitFrame) return false;
            if (wait is WaitForSeconds) return Engine.time >= resumeAt - 1e-6;
            if (wait is Coroutine c) return c.done;
            if (wait is AsyncOperation a) return a.isDone;
            return true;
        }

        // Runs to the next yield; a yielded IEnumerator runs nested and is waited for.
        internal void Advance()
        {
            while (stack.Count > 0 && !done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                wait = top.Current;
                if (wait is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitFrame = Time.frameCount + (wait is WaitForEndOfFrame && Engine.atEndOfFrame ? 1 : 0);
                if (wait is WaitForSeconds w) resumeAt = Engine.time + w.seconds;
                return;
            }
            done = true;
            foreach (Coroutine waiting in Engine.coroutines.ToArray())
                if (waiting.wait == this && !waiting.done && !Engine.atEndOfFrame) waiting.Advance();
        }
    }
}
