// The host's scene list: each scene that the game loads by name, in build order, with the builder that makes its content.
using UnityEngine;

namespace Host.Scenes
{
    public static class SceneRegistry
    {
        public static void RegisterAll()
        {
            Engine.RegisterScene("Intro", Intro.Build);
        }
    }
}
