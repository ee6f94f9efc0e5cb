// Stand-in for the Unity engine (coroutines, yield instructions, Invoke): a scheduler stepped by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    #region Yield instructions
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

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>Keeps the coroutine waiting while keepWaiting is true (checked once per frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _until;

        public WaitForSecondsRealtime(float time)
        {
            _until = Time.unscaledTime + time;
        }

        public override bool keepWaiting => Time.unscaledTime < _until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => !_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => _predicate();
    }

    /// <summary>A running coroutine; yield it to wait for its end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal object Waiting;
        internal float ResumeTime;
        internal int YieldFrame;
        internal bool Done;
        internal Coroutine Parent;
    }
    #endregion

    /// <summary>Runs coroutines and Invoke calls for the engine loop.</summary>
    internal static class Coroutines
    {
        private sealed class InvokeCall
        {
            internal MonoBehaviour Owner;
            internal string Method;
            internal float Due;
        }

        private static readonly List<Coroutine> _running = new List<Coroutine>();
        private static readonly List<InvokeCall> _invokes = new List<InvokeCall>();

        #region Coroutines
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { Owner = owner, Routine = routine };
            _running.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        private static void Advance(Coroutine co)
        {
            co.Waiting = null;
            bool more;
            try
            {
                more = co.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.Done)
            {
                return;
            }
            if (!more)
            {
                Finish(co);
                return;
            }
            object y = co.Routine.Current;
            co.YieldFrame = Time.frameCount;
            co.Waiting = y;
            if (y is WaitForSeconds w)
            {
                co.ResumeTime = Time.time + w.Seconds;
            }
            else if (y is IEnumerator nested && !(y is CustomYieldInstruction))
            {
                Coroutine child = Start(co.Owner, nested);
                co.Waiting = child;
                if (child.Done)
                {
                    Advance(co);
                    return;
                }
                child.Parent = co;
            }
            else if (y is Coroutine c)
            {
                if (c.Done)
                {
                    co.Waiting = null;
                }
                else
                {
                    c.Parent = co;
                }
            }
        }

        private static void Finish(Coroutine co)
        {
            co.Done = true;
            _running.Remove(co);
            if (co.Parent != null && !co.Parent.Done)
            {
                Advance(co.Parent);
            }
        }

        internal static void Stop(MonoBehaviour owner, object routine)
        {
            foreach (Coroutine co in _running.Where(c => c.Owner == owner && (c == routine || c.Routine == routine)).ToList())
            {
                Kill(co);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in _running.Where(c => ReferenceEquals(c.Owner, owner)).ToList())
            {
                Kill(co);
            }
        }

        private static void Kill(Coroutine co)
        {
            co.Done = true;
            _running.Remove(co);
        }

        /// <summary>Resumes the coroutines whose wait is over. phase: what the loop is at.</summary>
        internal static void Step(Type phase)
        {
            foreach (Coroutine co in _running.ToList())
            {
                if (!co.Done && Ready(co, phase))
                {
                    Advance(co);
                }
            }
        }

        private static bool Ready(Coroutine co, Type phase)
        {
            object w = co.Waiting;
            // A WaitForFixedUpdate resumes in the single fixed step that EngineLoop.Frame runs in
            // each frame whose scaled deltaTime is above zero, and that step is as long as the
            // frame. Unity instead runs as many fixed steps of fixedDeltaTime as the elapsed time
            // covers, which can be none or several in one frame.
            if (w is WaitForFixedUpdate || w is WaitForEndOfFrame)
            {
                return w.GetType() == phase;
            }
            if (phase != typeof(Coroutine) || co.YieldFrame >= Time.frameCount)
            {
                return false;
            }
            switch (w)
            {
                case null:
                    return true;
                case WaitForSeconds _:
                    return Time.time >= co.ResumeTime;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case Coroutine _:
                    return false;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }
        #endregion

        #region Invoke
        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            _invokes.Add(new InvokeCall { Owner = owner, Method = method, Due = Time.time + time });
        }

        internal static void CancelInvokes(MonoBehaviour owner)
        {
            _invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner));
        }

        /// <summary>Calls the Invoke calls that are due (they fire even on disabled behaviours, as in Unity).</summary>
        internal static void StepInvokes()
        {
            foreach (InvokeCall call in _invokes.Where(i => Time.time >= i.Due).ToList())
            {
                _invokes.Remove(call);
                MethodInfo m = Messages.Find(call.Owner.GetType(), call.Method, false);
                if (m == null)
                {
                    Debug.LogError($"Trying to Invoke method: {call.Owner.GetType().Name}.{call.Method} couldn't be called.");
                }
                else
                {
                    Messages.Call(call.Owner, m, null);
                }
            }
        }
        #endregion
    }
}
