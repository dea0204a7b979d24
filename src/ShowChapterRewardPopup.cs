// The end screen's chapter reward popup: after the win that completes an academy difficulty or the extreme chapter, it shows
// the keys that the level data gives ("<DIFFICULTY>_KeysReward", "Extreme_KeysReward", stored by LoadDynamicData) and pays
// them, once a chapter. While it is up, isPopUpShowing tells the screen to keep the ad banner off.
using GameFramework.GameStructure;
using Prime31;
using UnityEngine;
using UnityEngine.UI;

public class ShowChapterRewardPopup : MonoBehaviour
{
    public static ShowChapterRewardPopup Instance;
    public bool isPopUpShowing;
    public GameObject PopUp;
    public Text KeysText;

    const string KEY_CHAPTERREWARDPAID = "ChapterRewardPaid_";

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        string chapter = CompletedChapter();
        if (chapter == null || P31Prefs.getBool(KEY_CHAPTERREWARDPAID + chapter))
        {
            return;
        }
        int keys = PlayerPrefs.GetInt(chapter + "_KeysReward");
        P31Prefs.setBool(KEY_CHAPTERREWARDPAID + chapter, true);
        ScoreManager.UpdateKeysBalance(keys);
        PlayerPrefs.Save();
        KeysText.text = "+" + keys + " KEYS";
        PopUp.SetActive(true);
        isPopUpShowing = true;
    }

    // The academy difficulty or "Extreme" whose levels are all won now that the level played is, or null.
    static string CompletedChapter()
    {
        if (!RALVENIXGameConstants.Level_win_lose)
        {
            return null;
        }
        GameManager gm = GameManager.Instance;
        if (RALVENIXGameConstants.gameMode == GameMode.Academy)
        {
            ACADEMYDIFFICULTY difficulty = ((AcademyLevel)gm.Levels.Selected).Difficulty;
            bool allWon = LevelDataManager.instance.GetTotalLevelsWonForDifficulty(difficulty) == LevelDataManager.instance.GetTotalLevelsForDifficulty(difficulty);
            return allWon ? difficulty.ToString() : null;
        }
        if (RALVENIXGameConstants.gameMode == GameMode.Extreme)
        {
            MinMax levels = gm.WorldLevelNumbers[(int)GameMode.Extreme];
            for (int n = levels.Min; n <= levels.Max; n++)
            {
                if (!gm.Levels.GetItem(n).IsCompleted)
                {
                    return null;
                }
            }
            return GameMode.Extreme.ToString();
        }
        return null;
    }

    public void Close()
    {
        PopUp.SetActive(false);
        isPopUpShowing = false;
    }
}
