// Stand-in for Unity's UnityEngine.SceneManagement (Scene, LoadSceneMode, SceneManager), written for this project.
// Scenes are registered by the start with Engine.RegisterScene; a load is queued and done at the next Engine.Frame().
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
    }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        /// <summary>Raised after a scene is built and its objects have had Awake.</summary>
        public static UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => Engine.s_ActiveScene;

        public static void LoadScene(int sceneBuildIndex) { Engine.QueueLoad(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Engine.QueueLoad(Engine.SceneIndex(sceneName)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.QueueLoad(Engine.SceneIndex(sceneName));
    }
}
