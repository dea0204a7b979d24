// The chapter select screen: an unlocked chapter opens its level select, a locked one its unlock popup; it also re-shows the update popup.
using GameFramework.GameStructure;
using GameFramework.GameStructure.Worlds.ObjectModel;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChapterSelect : MonoBehaviour
{
    public static ChapterSelect _inst;

    // Kept inactive; a copy is made for the locked chapter tapped, and its Start shows it.
    public ShowUnlockChapterPopUp unlockChapterPopUp;
    ShowUnlockChapterPopUp openPopUp;

    void Awake()
    {
        _inst = this;
        // The chapter tiles (ChapterStatus) read each chapter's unlocked state from its saved prefs.
        foreach (World world in GameManager.Instance.Worlds.Items)
        {
            world.UpdatePlayerPrefs();
        }
    }

    public void ShowUpdatePopup()
    {
        if (ShowUpdatePopUp.instance != null)
        {
            ShowUpdatePopUp.instance.ShowPopUp();
        }
    }

    public void OpenAcademy()
    {
        OpenChapter(GameMode.Academy);
    }

    public void OpenExtreme()
    {
        OpenChapter(GameMode.Extreme);
    }

    public void OpenFreeDrive()
    {
        OpenChapter(GameMode.Open_World);
    }

    public void OpenChapter(GameMode mode)
    {
        GameManager gm = GameManager.Instance;
        World world = gm.Worlds.GetItem((int)mode + 1);
        if (!world.IsUnlocked)
        {
            if (openPopUp != null)
            {
                Destroy(openPopUp.gameObject);
            }
            openPopUp = Instantiate(unlockChapterPopUp, unlockChapterPopUp.transform.parent);
            openPopUp.ChapterToUnlock = mode;
            openPopUp.gameObject.SetActive(true);
            return;
        }
        gm.Worlds.Selected = world;
        // The level select shows the selected level, so it is one of this chapter's.
        if (gm.WorldNumberOfLevel(gm.Levels.Selected.Number) != world.Number)
        {
            gm.Levels.Selected = gm.Levels.GetItem(gm.WorldLevelNumbers[world.Number - 1].Min);
        }
        RALVENIXGameConstants.gameMode = mode;
        // The menu opens on the tab of this mode when the player goes back.
        RALVENIXGameConstants.MainMenuState = (MENUSTATE)(int)mode;
        SceneManager.LoadScene(mode == GameMode.Open_World ? "LevelSelect_FreeMode" : "Academy_LevelSelect");
    }
}
