// Stand-in for the Unity engine: Physics. The stand-in has no colliders, so no ray hits anything.
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }
}
