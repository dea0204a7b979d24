// Scene "Rules", loaded by GamePlayManager: the road rules over a level (issue 8 fills it); for now only its root.
using UnityEngine;

namespace Host.Scenes
{
    public static class RulesBuilder
    {
        public static void Build()
        {
            new GameObject("Rules");
        }
    }
}
