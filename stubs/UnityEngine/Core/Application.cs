// Stand-in for UnityEngine.Application: the data folder, platform and network state that the host sets; OpenURL logs; Quit ends the host.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { English = 10, Unknown = 42 }

    public static class Application
    {
        static string dataDir = Path.Combine(Path.GetTempPath(), "game-data");
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static bool inLogCallback;
        // A message logged from inside a handler is written but not handed to the handlers again.
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (inLogCallback) return;
            inLogCallback = true;
            try { logMessageReceived?.Invoke(condition, stackTrace, type); }
            finally { inLogCallback = false; }
        }

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataDir); return dataDir; }
            set { dataDir = value; PlayerPrefs.Reload(); }
        }
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// This is fixed to Android here, with isEditor and isMobilePlatform fixed to match,
        /// whereas Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get; set; } = "1.0";
        public static string identifier { get { return "com.game.drivingschool"; } }
        public static string productName { get { return "Driving School"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static bool online { get; set; }
        /// <summary>
        /// This follows the settable online flag here, whereas Unity reports the device's actual
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability { get { return online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; } }
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// This only logs the link here; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
        /// <summary>
        /// This only sets quitRequested here; Unity shuts the player down itself.
        /// </summary>
        public static void Quit() { quitRequested = true; }

        [Obsolete] public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
        [Obsolete] public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }
        [Obsolete] public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
        [Obsolete] public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
        [Obsolete] public static void LoadLevelAdditive(string name) { SceneManager.LoadScene(name, LoadSceneMode.Additive); }
        [Obsolete] public static void LoadLevelAdditive(int index) { SceneManager.LoadScene(index, LoadSceneMode.Additive); }
        [Obsolete] public static AsyncOperation LoadLevelAsync(string name) { return SceneManager.LoadSceneAsync(name); }
        [Obsolete] public static AsyncOperation LoadLevelAsync(int index) { return SceneManager.LoadSceneAsync(index); }
        [Obsolete] public static AsyncOperation LoadLevelAdditiveAsync(string name) { return SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive); }
    }
}
