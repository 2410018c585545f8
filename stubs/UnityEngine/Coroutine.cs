// Stand-in for Unity's coroutines and yield instructions (UnityEngine is not available here): a coroutine is a
// stack of IEnumerators stepped once a frame by EngineHost; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSecondsRealtime(float time) { _seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>
    /// Unlike Unity, where WaitUntil, WaitWhile and WaitForSecondsRealtime are
    /// CustomYieldInstructions with keepWaiting, in this stub they derive from YieldInstruction and
    /// have no members of their own. Coroutine.Waiting reads their predicate or time itself.
    /// </summary>
    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
    }

    public sealed class WaitWhile : YieldInstruction
    {
        internal readonly Func<bool> _predicate;
        public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal readonly string _methodName;
        private object _waitingFor;
        private int _frame;
        private float _until;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            _owner = owner;
            _methodName = methodName;
            _stack.Push(routine);
        }

        internal bool Runs(IEnumerator routine)
        {
            return _stack.Contains(routine);
        }

        internal void Stop()
        {
            _done = true;
            _stack.Clear();
            _owner._coroutines.Remove(this);
        }

        private bool Waiting()
        {
            switch (_waitingFor)
            {
                case null: return false;
                case WaitForSeconds _: return Time.time < _until;
                case WaitForSecondsRealtime _: return Time.unscaledTime < _until;
                case WaitUntil w: return !w._predicate();
                case WaitWhile w: return w._predicate();
                case Coroutine c: return !c._done;
                case AsyncOperation op: return !op.isDone;
                case IEnumerator _: return false;
                // WaitForEndOfFrame, WaitForFixedUpdate, null and any other value resume on the
                // coroutine pass of a later frame, since _frame holds the frame of the yield. In
                // Unity, WaitForEndOfFrame resumes at the end of the same frame and
                // WaitForFixedUpdate after the next fixed step.
                default: return EngineHost.frameCount <= _frame;
            }
        }

        // Runs the coroutine up to its next yield, unless what it waits for is not there yet.
        internal void Step()
        {
            while (!_done)
            {
                if (_waitingFor != null && Waiting()) return;
                _waitingFor = null;
                IEnumerator top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    // As in Unity: the exception is logged and the coroutine ends.
                    Stop();
                    Debug.LogError(e.GetType().Name + " in coroutine of " + _owner.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                    if (EngineHost.ThrowErrors) throw;
                    return;
                }
                if (_done) return; // it stopped itself (its object was switched off or destroyed)
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) Stop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    _stack.Push(nested);
                    continue;
                }
                if (y is CustomYieldInstruction custom)
                {
                    _waitingFor = new WaitWhile(() => custom.keepWaiting);
                    if (!custom.keepWaiting) _waitingFor = null;
                    if (_waitingFor == null) { _waitingFor = new object(); _frame = EngineHost.frameCount; }
                    return;
                }
                _waitingFor = y ?? new object();
                _frame = EngineHost.frameCount;
                if (y is WaitForSeconds ws) _until = Time.time + ws._seconds;
                if (y is WaitForSecondsRealtime wr) _until = Time.unscaledTime + wr._seconds;
                if (y is WaitUntil || y is WaitWhile || y is Coroutine || y is AsyncOperation)
                {
                    if (!Waiting()) { _waitingFor = new object(); }
                }
                return;
            }
        }

        internal bool Alive => !_done && !_owner._destroyed && _owner._gameObject.activeInHierarchy;
        internal MonoBehaviour Owner => _owner;
    }
}
