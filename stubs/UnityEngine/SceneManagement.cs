// Stand-in for Unity's UnityEngine.SceneManagement namespace (engine not rebuilt): one file imports it and uses nothing from it;
// scenes are loaded through Application.LoadLevel (see EngineLoop).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
    }
}
