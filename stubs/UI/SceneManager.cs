// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: LoadScene records the request; the host acts on it.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int RequestedScene = -1;
        public static void LoadScene(int sceneBuildIndex) => RequestedScene = sceneBuildIndex;
    }
}
