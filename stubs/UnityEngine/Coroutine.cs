// Stand-in for Unity's coroutines (not the engine): a routine runs at once up to its first yield and is
// resumed by Host.Frame after the Updates. Yields: null (next frame), WaitForSeconds (game time),
// WaitUntil (checked each frame), a Coroutine (waits for its end) or an IEnumerator (run in place).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitUntil : IEnumerator
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !_predicate();
        }

        public void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal bool Done;
        private readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();
        private Coroutine _waiter;
        private bool _waiting;
        private double _resumeAt;
        private int _lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _routines.Push(routine);
        }

        internal bool IsDue
        {
            get { return !Done && !_waiting && _lastFrame < Host.FrameCount && Time.Now >= _resumeAt; }
        }

        internal void Resume()
        {
            _lastFrame = Host.FrameCount;
            _resumeAt = 0;
            while (!Done && _routines.Count > 0)
            {
                var routine = _routines.Peek();
                if (!routine.MoveNext())
                {
                    _routines.Pop();
                    continue;
                }
                if (Done)
                {
                    return;
                }
                var nested = routine.Current as IEnumerator;
                var other = routine.Current as Coroutine;
                var wait = routine.Current as WaitForSeconds;
                if (nested != null)
                {
                    _routines.Push(nested);
                    continue;
                }
                if (other != null)
                {
                    if (other.Done)
                    {
                        continue;
                    }
                    other._waiter = this;
                    _waiting = true;
                }
                if (wait != null)
                {
                    _resumeAt = Time.Now + wait.Seconds;
                }
                return;
            }
            if (Done)
            {
                return;
            }
            Done = true;
            if (_waiter != null && !_waiter.Done)
            {
                _waiter._waiting = false;
                _waiter.Resume();
            }
        }
    }
}
