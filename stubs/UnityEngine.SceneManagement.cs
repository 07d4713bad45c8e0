// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): the scene named is
// built at the end of the frame by the builder that the host registered, keeping the objects
// marked with DontDestroyOnLoad.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }
    }
}
