// Stand-in for the Unity engine: Behaviour, the base of the components Unity can enable and disable
// (nothing in the game does).
namespace UnityEngine
{
    public class Behaviour : Component
    {
    }
}
