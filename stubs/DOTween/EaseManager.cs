// Stand-in for DOTween (DG.Tweening.Ease, DG.Tweening.Core.Easing.EaseManager): the ease curves the game uses.
using System;

namespace DG.Tweening
{
    /// <summary>Ease curves (DOTween's numbering, only the ones the game uses).</summary>
    public enum Ease
    {
        /// <summary>The default ease: OutQuad.</summary>
        Unset = 0,
        Linear = 1,
        InOutSine = 4,
        InQuad = 5,
        OutQuad = 6,
        OutQuart = 12,
        OutBack = 27
    }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>Eased position for a linear position t (0..1); start and end map to themselves.</summary>
        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f || t >= 1f)
            {
                return t;
            }
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuart:
                    return 1f - (float)Math.Pow(1f - t, 4);
                case Ease.OutBack:
                    const float overshoot = 1.70158f;
                    float u = t - 1f;
                    return u * u * ((overshoot + 1f) * u + overshoot) + 1f;
                default:
                    return -t * (t - 2f);
            }
        }
    }
}
