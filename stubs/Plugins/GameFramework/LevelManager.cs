// Stands in for Game Framework's LevelManager (GameFramework.GameStructure.Levels): the game scene's hold on the level being played and its paused state.
using GameFramework.GameObjects.Components;
using GameFramework.GameStructure.Levels.ObjectModel;

namespace GameFramework.GameStructure.Levels
{
    public class LevelManager : Singleton<LevelManager>
    {
        Level level;

        // The level selected when the scene started.
        public Level Level
        {
            get { return level ?? (GameManager.Instance != null ? GameManager.Instance.Levels.Selected : null); }
            set { level = value; }
        }
        public bool IsLevelPaused { get; set; }

        protected override void GameSetup()
        {
            if (GameManager.Instance != null) level = GameManager.Instance.Levels.Selected;
        }
    }
}
