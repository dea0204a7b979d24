// Stand-in for UnityEngine.SceneManagement: a scene is built by the host's builder for its name at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;


namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }

    internal sealed class SceneData
    {
        static int nextHandle = 1;
        public readonly int handle = nextHandle++;
        public string name;
        public int buildIndex = -1;
        public bool isLoaded;
    }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name { get { return data?.name; } }
        public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
        public bool isLoaded { get { return data != null && data.isLoaded; } }
        public int handle { get { return data == null ? 0 : data.handle; } }
        /// <summary>
        /// The path is built from the scene name under a fixed folder, unlike Unity, which returns
        /// the scene's real asset path.
        /// </summary>
        public string path { get { return data == null ? null : "Assets/Scenes/" + data.name + ".unity"; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public bool IsValid() { return data != null; }
        public GameObject[] GetRootGameObjects() { var d = data; return Engine.Roots().Where(g => g.sceneData == d).ToArray(); }
        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public override bool Equals(object o) { return o is Scene s && s.data == data; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;
        internal static void RaiseLoaded(Scene s, LoadSceneMode m) { sceneLoaded?.Invoke(s, m); }
        internal static void RaiseUnloaded(Scene s) { sceneUnloaded?.Invoke(s); }
        internal static void RaiseActiveChanged(Scene a, Scene b) { activeSceneChanged?.Invoke(a, b); }

        public static int sceneCount { get { return Engine.LoadedScenes.Count; } }
        public static int sceneCountInBuildSettings { get { return Engine.BuildScenes.Count; } }
        public static Scene GetActiveScene() { return new Scene(Engine.ActiveScene); }
        public static bool SetActiveScene(Scene scene) { return Engine.SetActiveScene(scene.data); }
        public static Scene GetSceneAt(int index) { return new Scene(Engine.LoadedScenes[index]); }
        public static Scene GetSceneByName(string name) { return new Scene(Engine.LoadedScenes.FirstOrDefault(s => s.name == name)); }
        public static Scene GetSceneByBuildIndex(int index) { return new Scene(Engine.LoadedScenes.FirstOrDefault(s => s.buildIndex == index)); }
        public static Scene CreateScene(string name) { return new Scene(Engine.CreateScene(name)); }
        public static void MoveGameObjectToScene(GameObject go, Scene scene) { Engine.MoveToScene(go, scene.data); }

        public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
        public static void LoadScene(string name, LoadSceneMode mode) { Engine.RequestLoad(name, mode, null); }
        public static void LoadScene(int index) { LoadScene(index, LoadSceneMode.Single); }
        public static void LoadScene(int index, LoadSceneMode mode) { Engine.RequestLoad(Engine.SceneNameAt(index), mode, null); }
        public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) { var op = new AsyncOperation(); return Engine.RequestLoad(name, mode, op) ? op : null; }
        public static AsyncOperation LoadSceneAsync(int index) { return LoadSceneAsync(Engine.SceneNameAt(index), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode) { return LoadSceneAsync(Engine.SceneNameAt(index), mode); }
        public static AsyncOperation UnloadSceneAsync(string name) { return UnloadSceneAsync(GetSceneByName(name)); }
        public static AsyncOperation UnloadSceneAsync(int index) { return UnloadSceneAsync(GetSceneByBuildIndex(index)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.IsValid() || !scene.isLoaded) { Debug.LogError("Scene to unload is invalid"); return null; }
            var op = new AsyncOperation();
            Engine.RequestUnload(scene.data, op);
            return op;
        }
        [Obsolete] public static bool UnloadScene(string name) { var s = GetSceneByName(name); if (!s.isLoaded) return false; Engine.UnloadNow(s.data); return true; }
        [Obsolete] public static bool UnloadScene(int index) { var s = GetSceneByBuildIndex(index); if (!s.isLoaded) return false; Engine.UnloadNow(s.data); return true; }
        [Obsolete] public static bool UnloadScene(Scene scene) { if (!scene.isLoaded) return false; Engine.UnloadNow(scene.data); return true; }
    }
}
