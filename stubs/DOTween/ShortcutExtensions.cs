// Stand-in for DOTween (DG.Tweening.ShortcutExtensions and the UI/Sprite modules): DO* tweens on engine components.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        #region Transform

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.position, x => target.position = x, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.position.x,
                x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.position.y,
                y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.localPosition, x => target.localPosition = x, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.localPosition.x,
                x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.localPosition.y,
                y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.localScale.y,
                y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);
        }

        /// <summary>Rotates to the given euler angles, each axis the short way round.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.rotation.eulerAngles, x => target.rotation = Quaternion.Euler(x), endValue, duration,
                (start, end, t) => new Vector3(
                    start.x + TweenMath.DeltaAngle(start.x, end.x) * t,
                    start.y + TweenMath.DeltaAngle(start.y, end.y) * t,
                    start.z + TweenMath.DeltaAngle(start.z, end.z) * t));
        }

        /// <summary>
        /// Scale swings towards start + punch and back, vibrato times (backswings scaled by elasticity), fading
        /// out; it ends on the start scale.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            return DOTween.To(target, () => target.localScale, x => target.localScale = x, punch, duration,
                (start, p, t) =>
                {
                    float wave = (float)Math.Sin(t * Math.PI * 2 * Math.Max(vibrato, 1)) * (1f - t);
                    return TweenMath.Add(start, TweenMath.Lerp(Vector3.zero, p, wave < 0f ? wave * elasticity : wave));
                });
        }

        /// <summary>Moves to endValue while hopping numJumps times, jumpPower high.</summary>
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            // This gives one Tweener whose value is a straight lerp plus a rectified sine hop, so
            // the hops follow the eased position; DOTween's own DOJump returns a Sequence instead.
            return DOTween.To(target, () => target.position, x => target.position = x, endValue, duration,
                (start, end, t) => TweenMath.Add(TweenMath.Lerp(start, end, t),
                    new Vector3(0f, jumpPower * Math.Abs((float)Math.Sin(t * Math.PI * numJumps)), 0f)));
        }

        #endregion

        #region RectTransform

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.To(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);
        }

        /// <summary>
        /// Shakes the anchored position around its start by up to strength, vibrato swings a second (fading out
        /// if asked); it ends on the start position.
        /// </summary>
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength, int vibrato,
            float randomness, bool snapping, bool fadeOut)
        {
            // The randomness and snapping arguments are ignored here, and the path is a fixed
            // sine/cosine curve, while DOTween shakes in random directions and can snap values to
            // integers.
            return DOTween.To(target, () => target.anchoredPosition, x => target.anchoredPosition = x, Vector2.zero, duration,
                (start, _, t) =>
                {
                    float amplitude = t >= 1f ? 0f : strength * (fadeOut ? 1f - t : 1f);
                    double phase = t * duration * vibrato * 2 * Math.PI;
                    return new Vector2(start.x + amplitude * (float)Math.Sin(phase), start.y + amplitude * (float)Math.Cos(phase * 0.5));
                });
        }

        #endregion

        #region UI

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.alpha, x => target.alpha = x, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.color.a,
                a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.To(target, () => target.color, x => target.color = x, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.fillAmount, x => target.fillAmount = x, endValue, duration);
        }

        /// <summary>The image's colour runs through the gradient.</summary>
        public static Tweener DOGradientColor(this Image target, Gradient gradient, float duration)
        {
            return DOTween.To(target, () => target.color, x => target.color = x, Color.white, duration,
                (start, _, t) => gradient.Evaluate(t));
        }

        #endregion

        #region SpriteRenderer

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.color.a,
                a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.To(target, () => target.color, x => target.color = x, endValue, duration);
        }

        #endregion
    }
}
