// The level scenes "<chapter>_Level_<n>" that the level select loads, in their smallest form until the driving scenes exist: the level's LevelManager.
using GameFramework.GameStructure.Levels;
using UnityEngine;

namespace Host.Scenes
{
    public static class LevelSceneBuilder
    {
        public static readonly string[] Names =
        {
            "Academy_Level_1", "Academy_Level_2", "Academy_Level_3", "Academy_Level_4", "Academy_Level_5", "Academy_Level_6",
            "Extreme_Level_1", "Extreme_Level_2", "Extreme_Level_3", "Extreme_Level_4", "Open_World_Level_1", "Open_World_Level_2",
        };

        public static void Build()
        {
            new GameObject("Level").AddComponent<LevelManager>();
        }
    }
}
