// Stand-in for Unity's UnityEngine.SceneManagement: the active scene's name, and LoadSceneAsync,
// which the Engine carries out at the end of the frame through the host's scene builder.
// Also the UnityEngine.UI namespace, which the game only names in a using line.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene(Engine.sceneName);
        }

        // At the end of the frame: the scene's objects (not DontDestroyOnLoad ones) are destroyed,
        // Engine.SceneBuilder builds the new scene, its objects wake, then the operation is done.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.LoadSceneAsync(sceneName, op);
            return op;
        }
    }
}

namespace UnityEngine.UI
{
    // Only here so that the namespace exists.
    internal static class Placeholder
    {
    }
}
