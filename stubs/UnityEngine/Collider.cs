// Stand-in for the Unity engine: Collider, a physics shape component (no physics runs here).
namespace UnityEngine
{
    public class Collider : Component
    {
    }
}
