// Stands in for Game Framework's PauseWindow (GameFramework.UI.Dialogs.Components): pauses the level (time stopped, LevelManager paused) while shown, with the DialogInstance on its object if any.
using GameFramework.GameObjects.Components;
using GameFramework.GameStructure.Levels;
using UnityEngine;

namespace GameFramework.UI.Dialogs.Components
{
    public class PauseWindow : Singleton<PauseWindow>
    {
        float timeScaleBefore = 1f;

        public void Show()
        {
            if (LevelManager.Instance != null) LevelManager.Instance.IsLevelPaused = true;
            timeScaleBefore = Time.timeScale > 0f ? Time.timeScale : 1f;
            Time.timeScale = 0f;
            var dialog = GetComponent<DialogInstance>();
            if (dialog != null) dialog.Show();
        }

        public void Resume()
        {
            if (LevelManager.Instance != null) LevelManager.Instance.IsLevelPaused = false;
            Time.timeScale = timeScaleBefore;
            var dialog = GetComponent<DialogInstance>();
            if (dialog != null && dialog.IsShown) dialog.DoneFinished();
        }
    }
}
