// Stand-in for the Unity engine: Rendering.BlendMode, the blend factors the game sets, with Unity's values.
namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        Zero = 0,
        One = 1,
        SrcAlpha = 5,
        OneMinusSrcAlpha = 10,
    }
}
