// Scene "Peds", loaded by GamePlayManager: the pedestrians over a level (issue 8 fills it); for now only its root.
using UnityEngine;

namespace Host.Scenes
{
    public static class PedsBuilder
    {
        public static void Build()
        {
            new GameObject("Peds");
        }
    }
}
