// Scene "Peds", loaded by GamePlayManager over a level: its root and the level's pedestrians (PedestriansCourse).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host.Scenes
{
    public static class PedsBuilder
    {
        public static void Build()
        {
            new GameObject("Peds");
            PedestriansCourse.Place(SceneManager.GetActiveScene().name);
        }
    }
}
