// Stand-in for Unity's coroutine types: Coroutine (a running routine, stepped by Engine),
// YieldInstruction, WaitForSeconds, WaitForEndOfFrame and AsyncOperation.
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

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; }

        public AsyncOperation() { allowSceneActivation = true; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, atEndOfFrame;
        internal int afterFrame;          // resume on a later frame than this
        internal float untilTime;         // resume when Time.time reaches this
        internal object waitFor;          // Coroutine, WWW or AsyncOperation to finish first

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            if (routine != null) stack.Push(routine); else done = true;
        }

        internal bool Ready
        {
            get
            {
                if (atEndOfFrame || Time.frameCount <= afterFrame || Time.time < untilTime) return false;
                Coroutine c = waitFor as Coroutine;
                WWW w = waitFor as WWW;
                AsyncOperation a = waitFor as AsyncOperation;
                return (c == null || c.done) && (w == null || w.isDone) && (a == null || a.isDone);
            }
        }

        // Runs the routine until its next yield and records what that yield waits for.
        internal void Step()
        {
            atEndOfFrame = false;
            waitFor = null;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
                afterFrame = Time.frameCount;
                untilTime = 0f;
                if (y is WaitForSeconds) untilTime = Time.time + ((WaitForSeconds)y).seconds;
                else if (y is WaitForEndOfFrame) atEndOfFrame = true;
                // A finished routine hands on at once; a download or load resumes a frame later at
                // the soonest, as in Unity (so after the Start of what was made this frame).
                else if (y is Coroutine || y is WWW || y is AsyncOperation) { waitFor = y; if (y is Coroutine) afterFrame = -1; }
                if (waitFor != null && Ready) { waitFor = null; continue; }
                return;
            }
        }
    }
}
