/*
 * Runs the end-of-level screen. Start decides whether this play shows a cached promo panel or
 * checks for an interstitial, then shows the win or lose panel and sets up its buttons. On a loss
 * it also sends end_level analytics and applies a retry limit that can let the player skip the
 * level. The button handlers each log a tap event and then load a scene, restart the level or open
 * an external target. State is shared through static RALVENIXGameConstants fields and through
 * PlayerPrefs keys that track which promo comes next.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using GameFramework.Localisation.ObjectModel;
using GameFramework.GameObjects.Components;
using Prime31;
/// <summary>
/// End-of-level screen. All state it reads (win or lose, stars, mode, counters) comes from
/// RALVENIXGameConstants, so that must be filled in before this scene starts.
/// </summary>
public class GameOverManager : MonoBehaviour
{
    /// <summary>
    /// These promo fields are filled by LoadYoYo. When the promo type contains "IAP", yoyoClickURL
    /// serves as the IAP pack id rather than a link.
    /// </summary>
    [Header("YOYO")]
    public GameObject YoYoPanel;
    public RawImage yoyoRawImage;
    public string yoyoClickURL;
    string yoyoType;
    public Text yoyoButtonText;

	[Header("Panels")]
	public GameObject FeedbackPanel;
    public GameObject WinPanel;
    public GameObject LosePanel;

    [Header("Buttons")]
    public Button NextLevelButton;
    public Button ReplayLevelLoseButton;
    public Button ReplayLevelWin;

    [Header("Texts")]
    public Text WinStarText;
    public Text WinMessageText;
    public Text LoseText;

    public LocalisableText LoseMessage;
    public LocalisableText PedestrainLoseMessage;
    public LocalisableText FreeDriveLoseMessage;
    public LocalisableText TrainsLoseMessage;
    public LocalisableText ContinueButtonText;
    public LocalisableText NextLevelButtonText;

    [Header("Localised Strings")]
    [Tooltip("starcount as index")]
    public LocalisableText[] WinStarMessages = new LocalisableText[3];
    public LocalisableText[] WinMessages = new LocalisableText[3];

    void Awake()
    {
        // The key is written before the event is logged, so the first-level completion event fires
        // once per PlayerPrefs store.
        if(RALVENIXGameConstants.gameMode == GameMode.Academy && RALVENIXGameConstants.CurrentLevelNumber == 1 && !PlayerPrefs.HasKey("FTUE_end_level_1"))
        {
            PlayerPrefs.SetString("FTUE_end_level_1", "oneTime");
            RALVENIXFirebaseHelper.LogFireBaseEvent("ftue_end_level_1", "tap", "tap");
        }
    }

    private void Start()
    {
        // Restores normal time flow, whatever value the previous scene left behind.
        Time.timeScale = 1;

        YoYoPanel.SetActive(false);

        // The frequency > 0 test prevents a modulo by zero. With frequency 3, counter 6 shows the
        // promo and counter 7 checks for an interstitial. On a promo turn whose image is not
        // loaded, neither is shown.
        if (RALVENIXGameConstants.YoyoFrequency > 0 && RALVENIXGameConstants.GamePlayCounter % RALVENIXGameConstants.YoyoFrequency == 0)
        {
            LoadYoYo();

            if (RALVENIXYoYocaching.yoyoLoaded)
            {
                YoYoPanel.SetActive(true);
                RALVENIXAdHelper.ToggleBanner(false);
            }
        }
        else
        {
            RALVENIXAdHelper.instance.CheckForInterstitial();
        }

        // Elapsed time since the level began; it is only reported in the loss analytics below.
        long totalSeconds = (long)System.DateTime.Now.Subtract(RALVENIXGameConstants.levelStartTime).TotalSeconds;

        WinPanel.SetActive(RALVENIXGameConstants.Level_win_lose);
        LosePanel.SetActive(!(RALVENIXGameConstants.Level_win_lose));

        //Button Configurations
        if (GameFramework.GameStructure.Game.GameHelper.IsCurrentLevelLastInWorld())
        {
            NextLevelButton.GetComponentInChildren<Text>().text = ContinueButtonText.FormatValue();
        }
        else
        {
            NextLevelButton.GetComponentInChildren<Text>().text = NextLevelButtonText.FormatValue();
        }

        // These are the default win and lose button states; the retry rule and the Open_World
        // branch below can override them.
        NextLevelButton.gameObject.SetActive(RALVENIXGameConstants.Level_win_lose);
        ReplayLevelWin.gameObject.SetActive(RALVENIXGameConstants.Level_win_lose);
        ReplayLevelLoseButton.gameObject.SetActive(!RALVENIXGameConstants.Level_win_lose);

        if (!RALVENIXGameConstants.Level_win_lose)
        {

            RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString().ToLower());

            if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy)
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString().ToLower());
            }
            else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme)
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "chapter_played", "extreme");
            }
            else
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "chapter_played", "day");
            }

            RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo);
            RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "closing_coin_balance", ScoreManager.GetCoinBalance());
            RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "end_reason", "lose");
            RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "coin_earned", RALVENIXGameConstants.totallevelCoinsEarnedAfterAllBonus);
            // The closing XP balance is the stored total plus the XP earned this level.
            RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "closing_xp_balance", RALVENIXGameConstants.totalXPCount + RALVENIXGameConstants.XPEarned);
            RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "closing_bp_balance", ScoreManager.GetBluePrintsBalance());
            RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "closing_key_balance", ScoreManager.GetKeysBalance());
            RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "xp_earned", RALVENIXGameConstants.XPEarned);
            RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "coin_deducted", RALVENIXGameConstants.totallevelCoinsDeducted);
            RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "stars", RALVENIXGameConstants.currentStarCount);
            RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "level_time", (int)totalSeconds);
            RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "revive_video_watched", RALVENIXGameConstants.reviveVideoWatched);
            RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "xp_coins_collected", RALVENIXGameConstants.XPLevelBonus);
            RALVENIXFirebaseHelper.LogFireBaseEvent("end_level", "blueprint_collect", RALVENIXGameConstants.BluePrintsEarned, true);
            
            // Each loss outside Open_World counts toward DynamicRetryCount, and -1 disables the
            // rule. With a limit of 3, the third loss marks the level complete and shows Next. The
            // counter is then reset to -1, so the next skip takes four more losses.
            if (RALVENIXGameConstants.gameMode != GameMode.Open_World)
            {
                RALVENIXGameConstants.LostLevelCount++;

                if (RALVENIXGameConstants.DynamicRetryCount != -1)
                {

                    if (RALVENIXGameConstants.LostLevelCount >= RALVENIXGameConstants.DynamicRetryCount)
                    {
                        RALVENIXGameConstants.LostLevelCount = -1;

                        NextLevelButton.gameObject.SetActive(true);
                        ReplayLevelLoseButton.gameObject.SetActive(false);
                        ReplayLevelWin.gameObject.SetActive(true);

                        // The level is completed first and then PlayerPrefs is saved, so the
                        // unlock persists even if the app closes right after.
                        GameFramework.GameStructure.Game.GameHelper.ProcessCurrentLevelComplete();
                        PlayerPrefs.Save();

                    }
                }
            }


            // Message precedence: pedestrian, then trains, then the Open_World text, then this
            // default.
            LoseText.text = LoseMessage.FormatValue();

            if (RALVENIXGameConstants.gameMode == GameMode.Open_World)
            {
                LoseText.text = FreeDriveLoseMessage.FormatValue();
                NextLevelButton.gameObject.SetActive(false);

                // If the Open_World chapter is not unlocked, both replay buttons are hidden as
                // well, which leaves no Next or Replay on this screen.
                if (!Prime31.P31Prefs.getBool(RALVENIXGameConstants.KEY_ISCHAPTERUNLOCKED + GameMode.Open_World.ToString()))
                {
                    ReplayLevelLoseButton.gameObject.SetActive(false);
                    ReplayLevelWin.gameObject.SetActive(false);
                }
            }

            if (RALVENIXGameConstants.gameOverByPedestrian)
            {

                LoseText.text = PedestrainLoseMessage.FormatValue();

            }
            else if(RALVENIXGameConstants.gameOverByTrains)
            {

                LoseText.text = TrainsLoseMessage.FormatValue();
            
            }

        }
        else
        {

            WinStarText.text = WinStarMessages[RALVENIXGameConstants.currentStarCount - 1].FormatValue();
            WinMessageText.text = WinMessages[RALVENIXGameConstants.currentStarCount - 1].FormatValue();

        }

	}

    private void Update()
    {

        // Escape only closes the promo panel while it is visible, and it runs the same close
        // handling as the button; otherwise it is ignored here.
        if(Input.GetKeyDown(KeyCode.Escape)){

            if(YoYoPanel.activeInHierarchy){

                YoYoPanel.SetActive(false);
                YoyoClose();
            }
        }
    }

    public void YoyoClose()
    {
        // The banner is only changed when the reward popup exists: it is hidden while the popup
        // shows and restored otherwise. With no popup, the banner keeps the state Start gave it.
        if(ShowChapterRewardPopup.Instance){

            if(ShowChapterRewardPopup.Instance.isPopUpShowing){
            
                RALVENIXAdHelper.ToggleBanner(false);

            }else{
            
                RALVENIXAdHelper.ToggleBanner(true);
            }
        }

        // Resets the interstitial timer after the promo is dismissed.
        RALVENIXAdHelper.interstitialTimer = 0;

        RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "image_url", yoyoType);
        RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "session", RALVENIXGameConstants.SessionCounter.ToString());
        RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "days_since_install", DateMaster.instance.returnDays().ToString());
        RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString().ToLower());

        if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString().ToLower());
        }
        else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "chapter_played", "extreme");
        }
        else
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "chapter_played", "day");
        }

        RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo);
        RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "action", "close", true);
    }

	/// <summary>
	/// Sets MainMenuState before loading, so the menu opens on the matching section. For any other
	/// mode no scene is loaded, but the tap is still logged and an interstitial is still checked.
	/// </summary>
	public void OpenLevelSelect()
    {
        if (RALVENIXGameConstants.gameMode == GameMode.Academy)
        {
            RALVENIXGameConstants.MainMenuState = MENUSTATE.Academy_Menu;
            SceneManager.LoadScene("Academy_LevelSelect");
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.Extreme)
        {
            RALVENIXGameConstants.MainMenuState = MENUSTATE.Extreme_Menu;
            SceneManager.LoadScene("Menu");
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.Open_World)
        {
            RALVENIXGameConstants.MainMenuState = MENUSTATE.FreeDrive_Menu;
            SceneManager.LoadScene("Menu");
        }

        if (RALVENIXGameConstants.Level_win_lose)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("screen_button_tap", "level_select", "win_screen");
        }
        else
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("screen_button_tap", "level_select", "lose_screen");
        }

        RALVENIXAdHelper.instance.CheckForInterstitial();

    }

    public void OpenHome()
    {
        if (RALVENIXGameConstants.Level_win_lose)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("screen_button_tap", "home", "win_screen");
        }
        else
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("screen_button_tap", "home", "lose_screen");
        }

        // MainMenuState is not set here, so the menu opens in whatever state was last stored.
        SceneManager.LoadScene("Menu");
        RALVENIXAdHelper.instance.CheckForInterstitial();
    }

    /// <summary>
    /// Records in levelFromSource whether the replay began from the win screen or the lose screen,
    /// then restarts the level.
    /// </summary>
    public void Replay()
    {
        if (RALVENIXGameConstants.Level_win_lose)
        {

            RALVENIXGameConstants.levelFromSource = "replay_win";
        }
        else
        {

            RALVENIXGameConstants.levelFromSource = "replay_lose";
        }

        if (RALVENIXGameConstants.Level_win_lose)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("screen_button_tap", "replay", "win_screen");
        }
        else
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("screen_button_tap", "replay", "lose_screen");
        }

        LevelDataManager.instance.RestartLevel();
    }

    /// <summary>
    /// Can also be reached from the lose screen once the retry rule has shown Next.
    /// </summary>
    public void NextLevel()
    {
        if (RALVENIXGameConstants.Level_win_lose)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("screen_button_tap", "resume", "win_screen");
        }
        else
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("screen_button_tap", "resume", "lose_screen");
        }

        if (GameFramework.GameStructure.Game.GameHelper.IsCurrentLevelLastInWorld())
        {
            OpenHome();
        }
        else
        {

            if (RALVENIXGameConstants.Level_win_lose)
            {

                RALVENIXGameConstants.levelFromSource = "end_screen_win";
            }
            else
            {

                RALVENIXGameConstants.levelFromSource = "end_screen_lose";
            }

            LevelDataManager.instance.LoadNextLevel();
        }

    }

    public void FeedbackButton()
    {
        //check for network connection
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            //Log event 
            RALVENIXFirebaseHelper.LogFireBaseEvent("feedback", "open", "tap");
            FeedbackPanel.SetActive(true);
        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    /// <summary>
    /// Cycles through the cached promos using PlayerPrefs. The stored index wraps to 0 once it
    /// passes yoyoCount - 1. An IAP promo that is already purchased is skipped once. For example,
    /// with count 3 and stored index 3, the index wraps to 0; if slot 0 is an owned IAP, slot 1 is
    /// shown and 2 is stored for the next time.
    /// </summary>
    public void LoadYoYo()
    {
        if (RALVENIXYoYocaching.yoyoLoaded)
        {
            int i = PlayerPrefs.GetInt("currentyoyocount",0);
            if (i > PlayerPrefs.GetInt("yoyoCount", 0)-1)
            {
                i = 0;
            }
             
            // Only one step is skipped, so the slot that follows is used even if it is also an
            // owned IAP.
            if(PlayerPrefs.GetString("yoyo_type"+i).Contains("IAP") && G2WIAPHelper.instance.GetIAPPack(PlayerPrefs.GetString("yoyo_click_url"+i)).IsPurchased)
            {
                i++;
                if (i > PlayerPrefs.GetInt("yoyoCount", 0)-1)
                {
                    i = 0;
                }
            }

            if(PlayerPrefs.GetString("yoyo_type"+i).Contains("IAP"))
            {
                yoyoButtonText.text = "BUY NOW";
            }
            else
            {
                yoyoButtonText.text = "DOWNLOAD NOW";
            }
            byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + "/yoyoImg_"+i+".yoyo");
            // LoadImage replaces the texture's size and contents with those of the decoded file,
            // so 256x256 is only a starting size.
            Texture2D texture = new Texture2D(256, 256, TextureFormat.RGBA32, false);
            texture.LoadImage(bytes);
            yoyoRawImage.texture = texture;
            yoyoClickURL = PlayerPrefs.GetString("yoyo_click_url"+i);
            yoyoType = PlayerPrefs.GetString("yoyo_type"+i);

            // Advances the index after display, so the next end screen shows the following promo.
            i++;
            PlayerPrefs.SetInt("currentyoyocount",i);

            RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "image_url", yoyoType);
            RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "session", RALVENIXGameConstants.SessionCounter.ToString());
            RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "days_since_install", DateMaster.instance.returnDays().ToString());
            RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString().ToLower());

            if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy)
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString().ToLower());
            }
            else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme)
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "chapter_played", "extreme");
            }
            else
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "chapter_played", "day");
            }

            RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo);
            RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "action", "shown", true);

        }
    }

    /// <summary>
    /// IAP promos start a purchase of the pack named by yoyoClickURL; every other promo opens that
    /// URL.
    /// </summary>
    public void Yoyo()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "image_url", yoyoType);
            RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "session", RALVENIXGameConstants.SessionCounter.ToString());
            RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "days_since_install", DateMaster.instance.returnDays().ToString());
            RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString().ToLower());

            if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy)
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString().ToLower());
            }
            else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme)
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "chapter_played", "extreme");
            }
            else
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "chapter_played", "day");
            }

            RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo);
            RALVENIXFirebaseHelper.LogFireBaseEvent("yoyo_endscreen", "action", "play_now", true);
            if (yoyoType.Contains("IAP"))
            {
                G2WIAPHelper.instance.BuyIAPPack(G2WIAPHelper.instance.GetIAPPack(yoyoClickURL),"yoyo_endscreen");
            }
            else
            {
                Application.OpenURL(yoyoClickURL);
            }
        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    public void OpenFreeGifts()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Records the source and sets MainMenuState before loading Rewards additively over
            // this screen.
            RALVENIXGameConstants.rewardsystemClickedFrom = "end_screen";

            RALVENIXGameConstants.MainMenuState = MENUSTATE.Rewards;
            SceneManager.LoadScene("Rewards", LoadSceneMode.Additive);
        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }
}
