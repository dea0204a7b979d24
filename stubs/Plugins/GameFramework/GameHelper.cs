// Stands in for Game Framework's GameHelper (GameFramework.GameStructure.Game): level completion and where the current level sits in its world.
using GameFramework.GameStructure.Levels;
using GameFramework.GameStructure.Levels.ObjectModel;

namespace GameFramework.GameStructure.Game
{
    public static class GameHelper
    {
        static Level CurrentLevel
        {
            get { return LevelManager.Instance != null && LevelManager.Instance.Level != null ? LevelManager.Instance.Level : GameManager.Instance.Levels.Selected; }
        }

        // Marks the current level completed and unlocks the next level of the same world, both written to PlayerPrefs (the caller saves).
        public static void ProcessCurrentLevelComplete()
        {
            var level = CurrentLevel;
            if (level == null) return;
            level.IsCompleted = true;
            level.UpdatePlayerPrefs();
            if (IsLastInWorld(level)) return;
            var next = GameManager.Instance.Levels.GetNextItem(level.Number);
            if (next == null) return;
            next.IsUnlocked = true;
            next.UpdatePlayerPrefs();
        }

        public static bool IsCurrentLevelLastInWorld()
        {
            var level = CurrentLevel;
            return level != null && IsLastInWorld(level);
        }

        static bool IsLastInWorld(Level level)
        {
            var gm = GameManager.Instance;
            int w = gm.WorldNumberOfLevel(level.Number);
            return w == 0 || level.Number >= gm.WorldLevelNumbers[w - 1].Max;
        }
    }
}
