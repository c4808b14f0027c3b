// Stand-in for the Unity engine: RaycastHit, what a physics ray hit (nothing, here: no colliders exist).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Transform transform { get; }
    }
}
