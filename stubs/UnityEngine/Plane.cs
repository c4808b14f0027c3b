// Stand-in for the Unity engine: Plane, an infinite plane for ray intersection.
namespace UnityEngine
{
    public struct Plane
    {
        private Vector3 normal;
        private float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            float length = Mathf.Sqrt(Vector3.Dot(inNormal, inNormal));
            normal = length > 1E-05f ? inNormal * (1f / length) : Vector3.zero;
            distance = -Vector3.Dot(normal, inPoint);
        }

        /// <summary>Distance along the ray to the plane; false when the ray is parallel to it or
        /// points away (enter is then 0, or the negative distance behind the origin).</summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, normal);
            float ndot = -Vector3.Dot(ray.origin, normal) - distance;
            if (Mathf.Abs(vdot) < 1E-06f)
            {
                enter = 0f;
                return false;
            }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }
}
