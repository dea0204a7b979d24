// Stand-in for Unity's coroutine and yield types: the Engine resumes them each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal float resumeAt;
        internal int yieldedFrame, yieldedPhase;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.unscaledTime + time; }
        public override bool keepWaiting { get { return Time.unscaledTime < until; } }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool doneField;
        internal bool holdActivation;
        public virtual bool isDone { get { return doneField; } }
        /// <summary>
        /// progress here only ever reads 0, 0.9 or 1, while Unity reports values in between as the
        /// load runs.
        /// </summary>
        public virtual float progress { get { return isDone ? 1f : holdActivation ? 0.9f : 0f; } }
        public bool allowSceneActivation { get { return !holdActivation; } set { holdActivation = !value; } }
        /// <summary>
        /// priority is stored but never read in this stub, while Unity uses it to order pending
        /// async operations.
        /// </summary>
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Finish() { doneField = true; completed?.Invoke(this); }
    }
}
