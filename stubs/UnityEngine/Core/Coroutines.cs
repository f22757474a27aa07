// Stand-in for Unity's coroutines and yield instructions: Coroutine, WaitForSeconds(Realtime), WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil/While, CustomYieldInstruction, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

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
        float until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < until;
                if (!wait) until = -1f;   // reusable, as in Unity
                return wait;
            }
        }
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
        internal bool done;
        internal float prog;
        public bool isDone { get { return done; } }
        public float progress { get { return prog; } }
        /// <summary>
        /// Nothing in this class reads priority, whereas Unity uses it to order pending async
        /// operations.
        /// </summary>
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed
        {
            add { if (done) value(this); else onCompleted += value; }
            remove { onCompleted -= value; }
        }
        Action<AsyncOperation> onCompleted;
        internal void Complete()
        {
            done = true; prog = 1f;
            var c = onCompleted; onCompleted = null;
            if (c != null) c(this);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Fixed, EndOfFrame }
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        Wait wait;
        float until = float.NegativeInfinity;
        Func<bool> keepWaiting;
        Coroutine waitingOn;
        int readyFrame, yieldPhase;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in Engine.coroutines.ToArray())
                if (c.owner == (object)owner && which(c)) c.Finish();
        }

        void Finish() { done = true; Engine.coroutines.Remove(this); }
        /// A coroutine yielding this one resumes as soon as it ends.
        void ResumeWaiters()
        {
            // Every coroutine waiting on this one resumes here, while Unity lets only one
            // coroutine wait on a given coroutine and logs an error for a second one.
            foreach (var w in Engine.coroutines.ToArray())
                if (w.waitingOn == this && !w.done && !w.owner.destroyed) w.Step();
        }

        internal static void RunPhase(Wait w)
        {
            foreach (var c in Engine.coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { c.Finish(); continue; }
                if (c.wait != w || c.yieldPhase >= Engine.phase || Time.frameCount < c.readyFrame || Time.time < c.until) continue;
                if (c.keepWaiting != null)
                {
                    bool waiting;
                    try { waiting = c.keepWaiting(); }
                    catch (Exception e) { Debug.LogException(e); c.Finish(); continue; }
                    if (waiting) continue;
                }
                c.Step();
            }
        }

        void Step()
        {
            while (!done)
            {
                if (stack.Count == 0) { Finish(); ResumeWaiters(); return; }
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                var y = e.Current;
                wait = Wait.Frame; until = float.NegativeInfinity; keepWaiting = null; waitingOn = null;
                readyFrame = Time.frameCount + 1; yieldPhase = Engine.phase;
                if (y is WaitForSeconds) until = Time.time + ((WaitForSeconds)y).seconds;
                else if (y is WaitForEndOfFrame) { wait = Wait.EndOfFrame; readyFrame = Engine.inEndOfFrame ? Time.frameCount + 1 : Time.frameCount; }
                else if (y is WaitForFixedUpdate) { wait = Wait.Fixed; readyFrame = 0; }
                else if (y is Coroutine) { var co = (Coroutine)y; keepWaiting = () => !co.done; waitingOn = co; }
                else if (y is AsyncOperation) { var ao = (AsyncOperation)y; keepWaiting = () => !ao.isDone; }
                else if (y is CustomYieldInstruction)
                {
                    // Unity runs a yielded IEnumerator at once, so an instruction that is already satisfied does not wait
                    var cy = (CustomYieldInstruction)y;
                    bool waiting;
                    try { waiting = cy.keepWaiting; }
                    catch (Exception ex) { Debug.LogException(ex); Finish(); return; }
                    if (!waiting) continue;
                    keepWaiting = () => cy.keepWaiting;
                }
                else if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
                return;
            }
        }
    }
}
