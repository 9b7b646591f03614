// Stand-in for the Unity engine's scene manager (not Unity itself): a load asked for during a frame happens at its end.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);

        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
    }
}
