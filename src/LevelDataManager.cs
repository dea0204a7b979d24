// The level being played: chooses a level and loads its scene through the Loading scene, restarts it, moves on to the next one, and counts academy levels by difficulty.
using System;
using System.Linq;
using GameFramework.GameStructure;
using GameFramework.GameStructure.Levels.ObjectModel;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelDataManager : MonoBehaviour
{
    public static LevelDataManager instance;

    void Awake()
    {
        // One instance survives scene loads; copies made by later scenes destroy themselves.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // A locked level is refused.
    public bool PlayLevel(int levelNumber)
    {
        Level level = GameManager.Instance.Levels.GetItem(levelNumber);
        // An unknown or locked number returns false and loads nothing.
        if (level == null || !level.IsUnlocked)
        {
            Debug.Log("Level " + levelNumber + " is locked.");
            return false;
        }
        // These start values are set only here, not on a restart or a next level.
        RALVENIXGameConstants.levelFromSource = "level_select";
        RALVENIXGameConstants.isReplay = false;
        RALVENIXGameConstants.level_1TapTime = DateTime.Now;
        LoadLevel(level);
        return true;
    }

    public void RestartLevel()
    {
        LoadLevel(GameManager.Instance.Levels.Selected);
    }

    // The next level of the same chapter.
    public void LoadNextLevel()
    {
        GameManager gm = GameManager.Instance;
        Level next = gm.Levels.GetNextItem(gm.Levels.Selected.Number);
        // Stays inside the chapter: after a chapter's last level, or the game's last, nothing
        // loads.
        if (next != null && gm.WorldNumberOfLevel(next.Number) == gm.WorldNumberOfLevel(gm.Levels.Selected.Number))
        {
            LoadLevel(next);
        }
    }

    // The level's scene is "<chapter config name>_Level_<number in its chapter>", e.g. "Academy_Level_1".
    void LoadLevel(Level level)
    {
        GameManager gm = GameManager.Instance;
        int w = gm.WorldNumberOfLevel(level.Number);
        // Every world must be a DA2Chapter, or this cast throws.
        DA2Chapter chapter = (DA2Chapter)gm.Worlds.GetItem(w);
        gm.Worlds.Selected = chapter;
        gm.Levels.Selected = level;
        // World w is GameMode w - 1, as in DA2Chapter.
        RALVENIXGameConstants.gameMode = (GameMode)(w - 1);
        string chapterName = chapter.Config != null ? chapter.Config.name : RALVENIXGameConstants.gameMode.ToString();
        // The level number is made relative to its chapter: if the chapter's levels start at 11,
        // level 13 gives "_Level_3".
        RALVENIXGameConstants.LevelSceneToLoad = chapterName + "_Level_" + (level.Number - gm.WorldLevelNumbers[w - 1].Min + 1);
        // Only the scene name is stored here; LoadLevelForLoading does the actual load and stamps
        // the start time.
        SceneManager.LoadScene("Loading");
    }

    public AsyncOperation LoadLevelForLoading(string sceneName)
    {
        RALVENIXGameConstants.levelStartTime = DateTime.Now;
        return SceneManager.LoadSceneAsync(sceneName);
    }

    public int GetTotalLevelsWonForDifficulty(ACADEMYDIFFICULTY difficulty)
    {
        // Only AcademyLevel items count; levels of other types are skipped.
        return GameManager.Instance.Levels.Items.OfType<AcademyLevel>().Count(l => l.Difficulty == difficulty && l.IsCompleted);
    }

    public int GetTotalLevelsForDifficulty(ACADEMYDIFFICULTY difficulty)
    {
        return GameManager.Instance.Levels.Items.OfType<AcademyLevel>().Count(l => l.Difficulty == difficulty);
    }
}
