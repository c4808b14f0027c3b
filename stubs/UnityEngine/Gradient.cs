// Stand-in for the Unity engine: Gradient, colour and alpha keys evaluated by linear blending.
using System;

namespace UnityEngine
{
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

    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] colorKeys;
        private GradientAlphaKey[] alphaKeys;

        /// <summary>Sets the keys, in time order (what the inspector's gradient editor stores).</summary>
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        /// <summary>Colour at `time`: RGB blended between the colour keys around it, alpha between the
        /// alpha keys; before the first key or after the last, that key's value.</summary>
        public Color Evaluate(float time)
        {
            return new Color(Blend(colorKeys, k => k.time, k => k.color.r, time),
                             Blend(colorKeys, k => k.time, k => k.color.g, time),
                             Blend(colorKeys, k => k.time, k => k.color.b, time),
                             Blend(alphaKeys, k => k.time, k => k.alpha, time));
        }

        private static float Blend<TKey>(TKey[] keys, Func<TKey, float> timeOf, Func<TKey, float> valueOf, float time)
        {
            if (time <= timeOf(keys[0]))
            {
                return valueOf(keys[0]);
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= timeOf(keys[i]))
                {
                    float t0 = timeOf(keys[i - 1]), t1 = timeOf(keys[i]);
                    float t = t1 > t0 ? (time - t0) / (t1 - t0) : 1f;
                    return valueOf(keys[i - 1]) + (valueOf(keys[i]) - valueOf(keys[i - 1])) * t;
                }
            }
            return valueOf(keys[keys.Length - 1]);
        }
    }
}
