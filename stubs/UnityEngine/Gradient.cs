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
        // Unity's default gradient: opaque white from 0 to 1.
        private GradientColorKey[] colorKeys = { new GradientColorKey(new Color(1f, 1f, 1f), 0f), new GradientColorKey(new Color(1f, 1f, 1f), 1f) };
        private GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        /// <summary>Sets the keys (what the inspector's gradient editor stores); kept sorted by time.</summary>
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = (GradientColorKey[])colorKeys.Clone();
            this.alphaKeys = (GradientAlphaKey[])alphaKeys.Clone();
            Array.Sort(this.colorKeys, (x, y) => x.time.CompareTo(y.time));
            Array.Sort(this.alphaKeys, (x, y) => x.time.CompareTo(y.time));
        }

        /// <summary>Colour at `time`: RGB blended between the colour keys around it, alpha between the
        /// alpha keys; before the first key or after the last, that key's value.</summary>
        public Color Evaluate(float time)
        {
            Color c = colorKeys[colorKeys.Length - 1].color;
            if (time <= colorKeys[0].time)
            {
                c = colorKeys[0].color;
            }
            else
            {
                for (int i = 1; i < colorKeys.Length; i++)
                {
                    if (time <= colorKeys[i].time)
                    {
                        GradientColorKey k0 = colorKeys[i - 1], k1 = colorKeys[i];
                        float t = k1.time > k0.time ? (time - k0.time) / (k1.time - k0.time) : 1f;
                        c = new Color(k0.color.r + (k1.color.r - k0.color.r) * t,
                                      k0.color.g + (k1.color.g - k0.color.g) * t,
                                      k0.color.b + (k1.color.b - k0.color.b) * t);
                        break;
                    }
                }
            }

            float alpha = alphaKeys[alphaKeys.Length - 1].alpha;
            if (time <= alphaKeys[0].time)
            {
                alpha = alphaKeys[0].alpha;
            }
            else
            {
                for (int i = 1; i < alphaKeys.Length; i++)
                {
                    if (time <= alphaKeys[i].time)
                    {
                        GradientAlphaKey k0 = alphaKeys[i - 1], k1 = alphaKeys[i];
                        float t = k1.time > k0.time ? (time - k0.time) / (k1.time - k0.time) : 1f;
                        alpha = k0.alpha + (k1.alpha - k0.alpha) * t;
                        break;
                    }
                }
            }

            return new Color(c.r, c.g, c.b, alpha);
        }
    }
}
