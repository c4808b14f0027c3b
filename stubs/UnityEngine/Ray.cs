// Stand-in for the Unity engine: Ray, an origin and a unit direction.
namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = Normalize(direction);
        }

        /// <summary>
        /// In this stub origin and direction can't be set after construction, unlike Unity, where
        /// both have setters and setting direction normalizes it.
        /// </summary>
        public Vector3 origin { get; }

        public Vector3 direction { get; }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }

        private static Vector3 Normalize(Vector3 v)
        {
            float length = Mathf.Sqrt(Vector3.Dot(v, v));
            return length > 1E-05f ? v * (1f / length) : Vector3.zero;
        }
    }
}
