// Stands in for Unity's coroutines and yield instructions, and for MonoBehaviour's Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Derives from YieldInstruction here and is timed by the coroutine runner, whereas in Unity it
    /// is a CustomYieldInstruction.
    /// </summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> All = new List<Coroutine>();

        readonly MonoBehaviour _owner;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        object _wait;
        int _frame;
        float _until;
        internal bool done;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            All.Add(c);
            c.Resume();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in All.Where(c => c._owner == (object)owner && match(c)).ToList())
            {
                c.Finish();
            }
        }

        internal bool Runs(IEnumerator routine)
        {
            return _stack.Contains(routine);
        }

        void Finish()
        {
            done = true;
            All.Remove(this);
        }

        internal static void RunAll(bool endOfFrame)
        {
            foreach (Coroutine c in All.ToList())
            {
                if (!c.done && (c._wait is WaitForEndOfFrame) == endOfFrame && c.Ready())
                {
                    c.Resume();
                }
            }
        }

        bool Ready()
        {
            if (_wait is WaitForEndOfFrame)
            {
                return true;
            }
            if (Time.frameCount <= _frame)
            {
                return false;
            }
            switch (_wait)
            {
                case WaitForSeconds _:
                    return Time.time >= _until;
                case WaitForSecondsRealtime _:
                    return Time.realtimeSinceStartup >= _until;
                case Coroutine other:
                    return other.done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        void Resume()
        {
            while (!done)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        Finish();
                        foreach (Coroutine waiting in All.Where(c => c._wait == this).ToList())
                        {
                            waiting.Resume();
                        }
                        return;
                    }
                    continue;
                }
                _wait = top.Current;
                _frame = Time.frameCount;
                if (_wait is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                if (_wait is WaitForSeconds w)
                {
                    _until = Time.time + w.seconds;
                }
                else if (_wait is WaitForSecondsRealtime r)
                {
                    _until = Time.realtimeSinceStartup + r.seconds;
                }
                return;
            }
        }
    }

    static class Invoker
    {
        internal class Entry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float time;
            internal float rate;
        }

        internal static readonly List<Entry> All = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time, float rate)
        {
            All.Add(new Entry { owner = owner, method = method, time = Time.time + time, rate = rate });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            All.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static bool Any(MonoBehaviour owner, string method)
        {
            return All.Any(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static void RunAll()
        {
            foreach (Entry e in All.ToList())
            {
                if (All.Contains(e) && Time.time >= e.time)
                {
                    if (e.rate > 0f)
                    {
                        e.time += e.rate;
                    }
                    else
                    {
                        All.Remove(e);
                    }
                    EngineLoop.Send(e.owner, e.method);
                }
            }
        }
    }
}
