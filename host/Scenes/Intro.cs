// Scene "Intro": the first scene of a run. It holds the start-up objects that live through the whole run.
using UnityEngine;

namespace Host.Scenes
{
    public static class Intro
    {
        public static void Build()
        {
            new GameObject("Loading").AddComponent<LoadingScene>();
        }
    }
}
