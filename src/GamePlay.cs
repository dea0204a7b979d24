/*
 * Turns pause, resume, game-over, level-select and retry button presses into panel toggles and
 * scene loads, and shows an interstitial check before leaving a level.
 */
using GameFramework.GameObjects.Components;
using GameFramework.GameStructure;
using GameFramework.GameStructure.Game;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlay : MonoBehaviour
{

    public GameObject pauseScreenPanel;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void PauseGame()
    {
        pauseScreenPanel.SetActive(true);
    }

    public void ResumeGame()
    {
        pauseScreenPanel.SetActive(false);
    }

    /// <summary>
    /// Win and lose both load the same "GameOver" scene; that screen reads
    /// RALVENIXGameConstants.Level_win_lose to tell them apart, so the flag must be set before
    /// either call.
    /// </summary>
    public void GameOverWin()
    {
        SceneManager.LoadScene("GameOver");
    }

    public void GameOverLose()
    {
        SceneManager.LoadScene("GameOver");
    }

    public void OpenLevelSelect()
    {
        RALVENIXAdHelper.instance.CheckForInterstitial();
        // Open_World mode returns to the free-mode level list, and every other mode returns to the
        // academy list.
        SceneManager.LoadScene(RALVENIXGameConstants.gameMode == GameMode.Open_World ? "LevelSelect_FreeMode" : "Academy_LevelSelect");
    }

    public void Retry()
    {
        RALVENIXAdHelper.instance.CheckForInterstitial();
        SceneManager.LoadScene("GamePlay");
    }
}
