// Stand-in for DOTween (DG.Tweening.Tween, Tweener, Sequence): tweens that move a value over time on the engine loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart = 0,
        Yoyo = 1
    }

    public enum LogBehaviour
    {
        ErrorsOnly = 2
    }

    /// <summary>A running tween: waits its delay, then plays its loops, calling back on completion.</summary>
    public abstract class Tween
    {
        #region Settings (set by TweenSettingsExtensions)

        internal object Target;
        internal float DurationValue;
        internal float Delay;
        internal int Loops = 1;
        internal LoopType LoopType;
        internal Ease Ease;
        internal bool IsIndependentUpdate;
        internal bool IsRelative;
        internal TweenCallback OnCompleteCallback;

        #endregion

        #region State

        /// <summary>False once killed (or completed, since tweens auto-kill).</summary>
        internal bool IsActive = true;
        /// <summary>True once a Sequence owns the tween: the sequence drives it.</summary>
        internal bool IsNested;
        private bool _started;
        private bool _completed;
        private float _time;
        private int _renderedLoop;

        #endregion

        #region Public API

        /// <summary>Length of the tween, loops included (infinite loops: infinity), without the delay.</summary>
        public float Duration()
        {
            return Loops < 0 ? float.PositiveInfinity : DurationValue * Math.Max(Loops, 1);
        }

        #endregion

        #region Playing

        /// <summary>Delay plus every loop; infinite loops count once when nested in a sequence.</summary>
        internal float FullDuration => Delay + DurationValue * Math.Max(Loops, 1);

        internal bool IsTargetDestroyed => Target is UnityEngine.Object unityObject && unityObject == null;

        /// <summary>Moves the tween forward by dt; returns true when it has completed.</summary>
        internal bool Advance(float dt)
        {
            return Goto(_time + dt);
        }

        /// <summary>Renders the tween at the given time (delay included); returns true when complete.</summary>
        internal bool Goto(float time)
        {
            _time = time;
            if (time < Delay && !_started)
            {
                return false;
            }
            if (!_started)
            {
                _started = true;
                Startup();
            }
            float elapsed = Math.Max(0f, time - Delay);
            int loops = Math.Max(Loops, 1);
            bool done = Loops >= 0 && elapsed >= DurationValue * loops;
            int loop = 0;
            float fraction = 1f;
            if (done)
            {
                loop = loops - 1;
            }
            else if (DurationValue > 0f)
            {
                loop = (int)(elapsed / DurationValue);
                fraction = (elapsed - loop * DurationValue) / DurationValue;
            }
            if (loop > _renderedLoop)
            {
                // Finish the loop that was playing before starting the next one.
                Render(EaseManager.Evaluate(Ease, LoopFraction(_renderedLoop, 1f)));
            }
            _renderedLoop = loop;
            Render(EaseManager.Evaluate(Ease, LoopFraction(loop, fraction)));
            if (done && !_completed)
            {
                _completed = true;
                OnCompleteCallback?.Invoke();
            }
            _completed = done;
            return done;
        }

        private float LoopFraction(int loop, float fraction)
        {
            return LoopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - fraction : fraction;
        }

        /// <summary>Called once when the tween first plays (after its delay): reads start values.</summary>
        protected abstract void Startup();

        /// <summary>Applies the eased position (0 = start, 1 = end; may overshoot).</summary>
        protected abstract void Render(float position);

        #endregion
    }

    /// <summary>A tween of one value between a start and an end.</summary>
    public abstract class Tweener : Tween
    {
    }

    /// <summary>Tweener of a value of type T read and written through a getter and setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly T _endValue;
        private readonly Func<T, T, float, T> _evaluate;
        private readonly Func<T, T, T> _add;
        private T _start;
        private T _end;

        /// <param name="evaluate">Value at a position between start and end.</param>
        /// <param name="add">Adds the end value to the start for SetRelative (null: not relative-capable).</param>
        internal ValueTweener(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> evaluate, Func<T, T, T> add)
        {
            Target = target;
            DurationValue = duration;
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _evaluate = evaluate;
            _add = add;
        }

        protected override void Startup()
        {
            _start = _getter();
            _end = IsRelative && _add != null ? _add(_start, _endValue) : _endValue;
        }

        protected override void Render(float position)
        {
            if (!IsTargetDestroyed)
            {
                _setter(_evaluate(_start, _end, position));
            }
        }
    }

    /// <summary>A timeline of tweens played at their insertion times.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<(Tween Tween, float Start)> _children = new List<(Tween, float)>();
        private float _lastInsertTime;
        private float _renderedTime;

        internal Sequence()
        {
            Ease = Ease.Linear;
        }

        #region Building

        public Sequence Append(Tween t)
        {
            return Insert(DurationValue, t);
        }

        /// <summary>Plays t at the same time as the tween added last.</summary>
        public Sequence Join(Tween t)
        {
            return Insert(_lastInsertTime, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.IsNested = true;
            _children.Add((t, atPosition));
            _lastInsertTime = atPosition;
            DurationValue = Math.Max(DurationValue, atPosition + t.FullDuration);
            return this;
        }

        #endregion

        #region Playing

        protected override void Startup()
        {
        }

        /// <summary>Brings every child whose span was crossed since the last render to its time, in time order.</summary>
        protected override void Render(float position)
        {
            float to = position * DurationValue;
            float low = Math.Min(to, _renderedTime);
            float high = Math.Max(to, _renderedTime);
            bool forward = to >= _renderedTime;
            for (int i = 0; i < _children.Count; i++)
            {
                (Tween child, float start) = _children[forward ? i : _children.Count - 1 - i];
                float full = child.FullDuration;
                if (start <= high && start + full >= low)
                {
                    child.Goto(Math.Clamp(to - start, 0f, full));
                }
            }
            _renderedTime = to;
        }

        #endregion
    }
}
