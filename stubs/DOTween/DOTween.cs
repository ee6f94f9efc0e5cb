// Stand-in for DOTween (DG.Tweening.DOTween): creates tweens and advances them on the engine loop's tween pass.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.TweenUpdate += Update;
        }

        #region Public API

        /// <summary>Nothing to set up: the tween pass is hooked to the engine loop already.</summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return To(null, getter, setter, endValue, duration);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return To(null, getter, setter, endValue, duration);
        }

        public static Sequence Sequence()
        {
            return Register(new Sequence());
        }

        /// <summary>Kills every tween without completing it; hosts and tests call it to start clean.</summary>
        public static int KillAll()
        {
            int count = _tweens.Count;
            foreach (Tween tween in _tweens)
            {
                tween.IsActive = false;
            }
            _tweens.Clear();
            return count;
        }

        #endregion

        #region Creating tweens (used by the shortcut extensions)

        internal static Tweener To(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Register(new ValueTweener<float>(target, getter, setter, endValue, duration, TweenMath.Lerp, TweenMath.Add));
        }

        internal static Tweener To(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Register(new ValueTweener<Vector2>(target, getter, setter, endValue, duration, TweenMath.Lerp, TweenMath.Add));
        }

        internal static Tweener To(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Register(new ValueTweener<Vector3>(target, getter, setter, endValue, duration, TweenMath.Lerp, TweenMath.Add));
        }

        internal static Tweener To(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Register(new ValueTweener<Color>(target, getter, setter, endValue, duration, TweenMath.Lerp, TweenMath.Add));
        }

        /// <summary>A tween whose value at each position comes from evaluate(start, endValue, position).</summary>
        internal static Tweener To<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> evaluate)
        {
            return Register(new ValueTweener<T>(target, getter, setter, endValue, duration, evaluate, null));
        }

        private static T Register<T>(T tween) where T : Tween
        {
            _tweens.Add(tween);
            return tween;
        }

        #endregion

        #region Update

        /// <summary>
        /// Advances every playing tween by the scaled or unscaled frame time. As in DOTween's safe mode, a tween
        /// whose target was destroyed, or whose value access throws, is killed.
        /// </summary>
        private static void Update()
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                if (!tween.IsActive || tween.IsNested)
                {
                    continue;
                }
                if (tween.IsTargetDestroyed)
                {
                    tween.IsActive = false;
                    continue;
                }
                try
                {
                    if (tween.Advance(tween.IsIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime))
                    {
                        tween.IsActive = false;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween safe mode killed a tween: " + e);
                    tween.IsActive = false;
                }
            }
            _tweens.RemoveAll(t => !t.IsActive || t.IsNested);
        }

        #endregion
    }
}
