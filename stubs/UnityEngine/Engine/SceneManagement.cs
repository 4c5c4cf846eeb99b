// Stands in for the Unity engine (UnityEngine.SceneManagement): scene loads are queued and carried out
// at the end of the frame by EngineHost, whose registered SceneLoader builds the scene's objects.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string m_name;

        internal Scene(string name) { m_name = name; }

        public string name { get { return m_name; } }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return EngineHost.LoadedScenes.Count; } }

        public static Scene GetSceneAt(int index) { return new Scene(EngineHost.LoadedScenes[index]); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            EngineHost.QueueSceneLoad(sceneName, mode, false);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return EngineHost.QueueSceneLoad(sceneName, LoadSceneMode.Single, true);
        }
    }
}
