// Stand-in for the Unity engine: AnimatorUpdateMode, which clock an Animator follows (a scene setting).
namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        UnscaledTime = 2,
    }
}
