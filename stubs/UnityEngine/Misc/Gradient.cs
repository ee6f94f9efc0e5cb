// Stand-in for the Unity engine (UnityEngine.Gradient and its keys): colour keys and alpha keys evaluated by linear interpolation.
using System;
using UnityEngine;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    /// <summary>White and opaque until keys are set; keys are expected in ascending time.</summary>
    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public Color Evaluate(float time)
        {
            Color color = Color.white;
            if (colorKeys.Length > 0)
            {
                color = Interpolate(colorKeys.Length, i => colorKeys[i].time, i => colorKeys[i].color, time, Color.Lerp);
            }
            if (alphaKeys.Length > 0)
            {
                color.a = Interpolate(alphaKeys.Length, i => alphaKeys[i].time, i => alphaKeys[i].alpha, time, Mathf.Lerp);
            }
            return color;
        }

        /// <summary>The value at time between the two keys around it, clamped to the end keys.</summary>
        private static T Interpolate<T>(int count, Func<int, float> timeAt, Func<int, T> valueAt, float time, Func<T, T, float, T> lerp)
        {
            if (time <= timeAt(0))
            {
                return valueAt(0);
            }
            for (int i = 1; i < count; i++)
            {
                if (time <= timeAt(i))
                {
                    float span = timeAt(i) - timeAt(i - 1);
                    return lerp(valueAt(i - 1), valueAt(i), span > 0f ? (time - timeAt(i - 1)) / span : 1f);
                }
            }
            return valueAt(count - 1);
        }
    }
}
