// Stand-in for the Unity engine: RectTransform, the Transform of UI objects (AddComponent<RectTransform>() puts it in
// the place of the plain Transform).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }
    }
}
