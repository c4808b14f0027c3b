// Stand-in for the Unity engine: the UnityEngine.SceneManagement namespace. The game imports it but uses
// nothing from it; a namespace exists in an assembly only through a type, hence this empty internal one.
namespace UnityEngine.SceneManagement
{
    internal static class SceneManagementNamespace
    {
    }
}
