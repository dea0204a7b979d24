// Scene "Intro", its data part: the game's worlds and levels (GameManager: world n is the GameMode n - 1, Academy levels are
// AcademyLevel), the level loader (LevelDataManager) and the level data (LoadDynamicData, set to go online when the device is).
using System.Reflection;
using GameFramework.GameStructure;
using UnityEngine;

namespace Host.Scenes
{
    public static class IntroDataBuilder
    {
        public static void Build()
        {
            var go = new GameObject("GameManager");
            var gm = go.AddComponent<GameManager>();
            gm.WorldLevelNumbers = new[] { new MinMax(1, 6), new MinMax(7, 10), new MinMax(11, 12) };
            gm.WorldNames = new[] { "Academy", "Extreme", "Free Drive" };
            gm.LevelCoinTargets = new[] { 150, 150, 180, 180, 240, 240, 300, 300, 360, 360, 0, 0 };
            go.AddComponent<LevelDataManager>();

            var data = new GameObject("DynamicData").AddComponent<LoadDynamicData>();
            typeof(LoadDynamicData).GetField("isOnline", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(data, true);
        }
    }
}
