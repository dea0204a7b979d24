// Stands in for Game Framework's Singleton<T> (GameFramework.GameObjects.Components): a MonoBehaviour reachable through a static Instance, set in Awake, then GameSetup.
using UnityEngine;

namespace GameFramework.GameObjects.Components
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance { get; private set; }
        public static bool IsActive { get { return Instance != null; } }

        // A persistent singleton survives scene loads, and a later copy (the next scene's) removes itself.
        protected virtual bool IsPersistent { get { return false; } }

        protected void Awake()
        {
            if (IsPersistent && Instance != null && Instance != this) { Destroy(gameObject); return; }
            Instance = this as T;
            if (IsPersistent) DontDestroyOnLoad(transform.root.gameObject);
            GameSetup();
        }

        protected virtual void GameSetup() { }

        protected void OnDestroy() { if (Instance == this) Instance = null; }
    }
}
