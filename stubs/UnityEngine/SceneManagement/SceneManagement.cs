// Stand-in for the Unity engine: SceneManager. The game has one scene; loading it again is carried out at the
// end of the frame by the host (Engine.SceneBuilder), after every object of the old scene is destroyed.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestSceneLoad();
        }
    }
}
