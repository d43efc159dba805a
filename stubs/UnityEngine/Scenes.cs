// Stand-in for Unity's scene management: loads the scenes that the driver registered with
// StandIn.AddScene, at the end of the frame, as Unity does.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal StandIn.SceneData data;

        public string name => data?.name;
        public bool isLoaded => data != null && data.loaded;

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            if (isLoaded) rootGameObjects.AddRange(data.roots);
        }
    }

    public static class SceneManager
    {
        public static int sceneCount => StandIn.Loaded.Count();
        public static Scene GetSceneAt(int index) => new Scene { data = StandIn.Loaded.ElementAt(index) };
        public static Scene GetSceneByName(string name) => new Scene { data = StandIn.Loaded.FirstOrDefault(s => s.name == name) };

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(Index(sceneName), mode);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
            StandIn.QueueLoad(sceneBuildIndex, mode == LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName) => StandIn.QueueLoad(Index(sceneName), true);

        public static AsyncOperation UnloadSceneAsync(string sceneName) =>
            StandIn.QueueUnload(() => StandIn.Loaded.FirstOrDefault(s => s.name == sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene) => StandIn.QueueUnload(() => scene.data);

        static int Index(string name)
        {
            int i = StandIn.BuildIndex(name);
            if (i < 0) StandIn.Error("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return i;
        }
    }
}
