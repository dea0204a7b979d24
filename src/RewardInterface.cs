/*
 * Runs the Rewards scene. Once RewardSystem has its time source, it shuffles the reward boxes'
 * screen positions and coin values, enables the boxes only while a reward is available, and
 * otherwise shows a live countdown. Opening a box scales its coins by the level's gift multiplier,
 * credits them through ScoreManager, logs Firebase events and restarts the reward timer.
 * GiveDoubleCoins credits the same amount a second time. Closing unloads the additive scene and
 * refreshes the free-gift widgets on the interim or level progression screen underneath. The
 * static instance lets RewardSystem reach this screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameFramework.GameStructure;
using GameFramework.UI;
using System;
using System.Collections;
using NiobiumStudios;
using GameFramework.Localisation.ObjectModel;
using GameFramework.UI.Dialogs.Components;

public class RewardInterface : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; RewardSystem checks it before reopening the video unlock.
    /// </summary>
    public static RewardInterface instance;
    public Text Title;
    public GameObject TimeRemainingPanel;
    public Text TimerText;
    public Button CollectNowButton;
    public Button DoubleItButton;
    public GameObject BoxesPanel;
    public ParticleSystem CoinAnimation;
    public GameObject RewardScreenPanel;
    public GameObject CoinsWonPanel;
    public Image BoxWon;
    public Text CoinsWon;
    public Text CoinsWonCaptionText;
    public LocalisableText YouWonCoinsText;
    public LocalisableText TotalCoinsWonText;
    public Text TotalCoinsDisplay;
    /// <summary>
    /// Running sum shown in CoinsWon, reset on each box opening so a doubled payout shows the
    /// combined figure: a 1000-coin box shows 1000, then 2000 after GiveDoubleCoins.
    /// </summary>
    public int TotalRewardCoinsEarned;
    RewardBox[] Rboxes;
    /// <summary>
    /// Replaced by RALVENIXGameConstants.Rewards in Start; each entry goes to one box, and boxes
    /// beyond the array length keep their previous coins.
    /// </summary>
    public int[] RewardCoins = new int[] { 500, 500000, 1000, 1500, 10000 };
    /// <summary>
    /// Multiplied amount of the last opened box, reused by GiveDoubleCoins as the bonus.
    /// </summary>
    int _coinsWon;
    /// <summary>
    /// Everything credited while this screen lives, doubles included; CloseRewardInterface adds it
    /// to the level coins on the interim screen.
    /// </summary>
    int _totalcoinsearned;
    /// <summary>
    /// Reads a saved float array keyed by game mode name, indexed by CurrentLevelNumber - 1, so
    /// level 1 reads entry 0. Opening from the home screen or playing Open_World gives 1.
    /// </summary>
    float giftMultiplier
    {
        get
        {
            // No game, no multipliers

            if (RALVENIXGameConstants.rewardsystemClickedFrom == "home_screen")
                return 1;

            if (RALVENIXGameConstants.gameMode == global::GameMode.Open_World)
                return 1;

            return PlayerPrefsX.GetFloatArray(RALVENIXGameConstants.gameMode.ToString() + "_gift_multiplier")[RALVENIXGameConstants.CurrentLevelNumber - 1];
        }
    }
    int CoinIncrementStep
    {
        get
        {
            // Random.Range on ints excludes the maximum. With the default array this is
            // Range(500/100, 500000/10000) = Range(5, 50), giving 5 to 49. Each read draws a new
            // value.
            return UnityEngine.Random.Range(Mathf.Min(RewardCoins)/100, Mathf.Max(RewardCoins)/10000);
        }
    }
    /// <summary>
    /// Both availability flags read the singleton on every access, so they reflect its latest
    /// check.
    /// </summary>
    bool _isrewardavailable_byinterval
    {
        get
        {
            return RewardSystem.instance.isRewardAvailable;
        }
    }
    bool _isrewardavailable_byvideo
    {
        get
        {
            return RewardSystem.instance.isRewardAvailablebyVideo;
        }
    }
    public bool IsRewardAvailable
    {
        get
        {
            return _isrewardavailable_byvideo || _isrewardavailable_byinterval;
        }
    }

    public bool isRewardsUnlockablebyVideo
    {
        get
        {
            // Defaults to true: a missing key is written as true before being read back.
            if (!PlayerPrefs.HasKey("isRewardsUnlockablebyVideo"))
            {
                Prime31.P31Prefs.setBool("isRewardsUnlockablebyVideo", true);
            }
            return Prime31.P31Prefs.getBool("isRewardsUnlockablebyVideo");
        }

        set
        {
            Prime31.P31Prefs.setBool("isRewardsUnlockablebyVideo", value);
            // Saved at once so the choice survives a restart.
            PlayerPrefs.Save();
        }
    }
    // Use this for initialization
    private void Awake()
    {
        instance = this;

        // Collected once; box indices used by RewardBoxOpened refer to positions in this array.
        Rboxes = BoxesPanel.GetComponentsInChildren<RewardBox>();

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // NoInternetDone is passed as the callback so that Ok leaves the screen.
            DialogManager.Instance.Show("NoInternetPopup", null, "NoInternetPopup.Title", null, "NoInternetPopup.Message", null, null, null, NoInternetDone, DialogInstance.DialogButtonsType.Ok);
        }
    }
    void NoInternetDone(DialogInstance dialogInstance)
    {
        switch (dialogInstance.DialogResult)
        {
            case DialogInstance.DialogResultType.Ok:
                //return to academy
                RALVENIXGameConstants.MainMenuState = global::MENUSTATE.Academy_Menu;
                UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
                CloseRewardInterface();
                break;
        }
    }
    void Start()
    {

        RALVENIXAdHelper.ToggleBanner(false);
        // CloseRewardInterface clears this flag again.
        RALVENIXGameConstants.RewardsOpen = true;

        RewardCoins = RALVENIXGameConstants.Rewards;
        // The screen depends on RewardSystem's time, so building waits until its first fetch has
        // finished.
        if (!RewardSystem.instance.isInitialized)
        {
            StartCoroutine(CheckIfRewardSystemInitialised());
        }
        else
        {
            ShowRewardScreen();
        }
    }

    IEnumerator CheckIfRewardSystemInitialised()
    {
        yield return new WaitUntil(() =>
        {
            // Re-checked every frame; ShowRewardScreen runs once, after this becomes true.
            return RewardSystem.instance.isInitialized;
        });
        ShowRewardScreen();
    }
    void InitialiseRewardBoxes()
    {
        // Positions and values are shuffled before box i is given value i. With more boxes than
        // values, the extra boxes keep the coins they had. With fewer boxes, the extra values go
        // unused.
        ShuffleBoxes();
        ShuffleRewards();

        for (int i = 0; i < Rboxes.Length; i++)
        {
            if (i < RewardCoins.Length)
            {
                Rboxes[i].coins = RewardCoins[i];
            }
        }
    }

    void Update()
    {
        // While the countdown shows, it is refreshed each frame, and the screen is rebuilt once
        // time reaches zero.
        if (TimeRemainingPanel.activeInHierarchy)
        {
            var time = RewardSystem.instance.GetRemainingTime();
            if (time <= TimeSpan.Zero)
            {
                ShowRewardScreen();
            }
            // Uses only the Hours, Minutes and Seconds components; for example, 1 h 5 m 9 s shows
            // 01:05:09.
            TimerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
        }
    }

    /// <summary>
    /// Each slot i swaps with a random slot from i to the end, with the end excluded by Range.
    /// Every order is possible, and no value is lost or duplicated.
    /// </summary>
    void ShuffleRewards()
    {
        for (var i = 0; i < RewardCoins.Length; ++i)
        {
            int tmp = RewardCoins[i];
            int r = UnityEngine.Random.Range(i, RewardCoins.Length);
            RewardCoins[i] = RewardCoins[r];
            RewardCoins[r] = tmp;
        }
    }
    void ShuffleBoxes()
    {

        for (var i = 0; i < Rboxes.Length; ++i)
        {
            // The index is taken from the array position before the swap, so it follows the array
            // and not the on-screen place.
            Rboxes[i].index = i;
            // Holds box i's place before it takes box r's; when r equals i the box keeps its
            // place.
            var oldPosition = Rboxes[i].GetComponent<RectTransform>().position;
            int r = UnityEngine.Random.Range(i, Rboxes.Length);
            Rboxes[i].GetComponent<RectTransform>().position = Rboxes[r].GetComponent<RectTransform>().position;
            Rboxes[r].GetComponent<RectTransform>().position = oldPosition;
        }
        // All boxes end up disabled; ShowRewardScreen re-enables them only while a reward is
        // available.
        RewardBoxesEnable(false);
    }
    void RewardBoxesEnable(bool enable)
    {
        for (int i = 0; i < Rboxes.Length; i++)
        {
            Rboxes[i].BoxButton.interactable = enable;
        }
    }

    public void CloseCoinsWonPanel()
    {
        ShowRewardScreen();
    }

    public void ShowRewardScreen(bool byvideo = false)
    {
        // Availability is re-read from the saved time only when no video-granted reward is
        // pending.
        if (!_isrewardavailable_byvideo)
        {
            RewardSystem.instance.CheckifRewardsAvailable();
        }
        // Both panels are hidden first and the reward panel is shown last, after every element is
        // set for the new state.
        RewardScreenPanel.SetActive(false);
        CoinsWonPanel.SetActive(false);
        DoubleItButton.gameObject.SetActive(true);
        InitialiseRewardBoxes();
        CoinsWonCaptionText.text = YouWonCoinsText.FormatValue();
        TimeRemainingPanel.SetActive(!IsRewardAvailable);
        // The watch-video unlock is offered only while waiting and while that option is still
        // open.
        CollectNowButton.gameObject.SetActive(!IsRewardAvailable && isRewardsUnlockablebyVideo);
        RewardBoxesEnable(IsRewardAvailable);
        Title.gameObject.SetActive(IsRewardAvailable);
        RewardScreenPanel.SetActive(true);
    }
    /// <summary>
    /// boxNo is the box's position in Rboxes. Coins are scaled and then truncated: 1000 with a
    /// multiplier of 1.5 gives 1500, and 333 gives 499.
    /// </summary>
    public void RewardBoxOpened(int coins, int boxNo)
    {
        TotalRewardCoinsEarned = 0;
        RewardScreenPanel.SetActive(false);
        coins = (int)(coins * giftMultiplier);
        BoxWon.sprite = Rboxes[boxNo].BoxButton.image.sprite;
        _coinsWon = coins;
        DoubleItButton.gameObject.SetActive(true);
        UpdateCoinsWonPanel(coins);
        RALVENIXFirebaseHelper.LogFireBaseEvent("freegift_coins_collect", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString().ToLower(), false);
        if (RALVENIXGameConstants.gameModePlayed == GameMode.Open_World)
            RALVENIXFirebaseHelper.LogFireBaseEvent("freegift_coins_collect", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString().ToLower(), false);
        else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme)
            RALVENIXFirebaseHelper.LogFireBaseEvent("freegift_coins_collect", "chapter_played", "extreme", false);
        else
            RALVENIXFirebaseHelper.LogFireBaseEvent("freegift_coins_collect", "chapter_played", "day", false);
        RALVENIXFirebaseHelper.LogFireBaseEvent("freegift_coins_collect", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, false);
        RALVENIXFirebaseHelper.LogFireBaseEvent("freegift_coins_collect", "screen", RALVENIXGameConstants.rewardsystemClickedFrom.ToString().ToLower().Replace(" ", "_"), false);
        RALVENIXFirebaseHelper.LogFireBaseEvent("freegift_coins_collect", "coins", coins.ToString(), true);
        // Stamps the current time as the last collection and clears the video reward, so the next
        // check reports nothing available.
        RewardSystem.instance.ResetTimer();
    }

    public void UpdateCoinsWonPanel(int Woncoins)
    {

        CoinAnimation.Play();
        // Stopping by name first makes a second payout restart the count rather than run
        // alongside; the string form is needed for the stop to match.
        StopCoroutine("TotalCoinUpdateAnimation");
        // StartCoroutine runs up to the first yield at once, so the animation reads the balance
        // before UpdateCoinBalance below credits the coins.
        StartCoroutine("TotalCoinUpdateAnimation", Woncoins);
        CoinsWonPanel.SetActive(true);
        TotalCoinsDisplay.text = ScoreManager.GetCoinBalance().ToString();
        // Added to the session tallies as well as to the real balance and to this screen's totals.
        RALVENIXGameConstants.rewardSystemCoinsEarned += Woncoins;

        TotalRewardCoinsEarned += Woncoins;
        CoinsWon.text = TotalRewardCoinsEarned.ToString();


        ScoreManager.UpdateCoinBalance(Woncoins);
        RALVENIXGameConstants.CoinsEarned += Woncoins;
        _totalcoinsearned += Woncoins;
    }
    /// <summary>
    /// Counts the display up by random steps each frame until the won amount is used up, then
    /// settles on the exact target. If the particles stop emitting, it jumps to the target early.
    /// Coins and the display each draw their own step, so the numbers shown along the way are
    /// approximate.
    /// </summary>
    IEnumerator TotalCoinUpdateAnimation(int coins)
    {
        int prevCoinBalance = ScoreManager.GetCoinBalance();
        int coinsWon = coins;
        int targetcoinbalance = prevCoinBalance + coins;
        while (coins > 0)
        {
            coins -= CoinIncrementStep;
            prevCoinBalance += CoinIncrementStep;
            TotalCoinsDisplay.text = prevCoinBalance.ToString();
            if (!CoinAnimation.isEmitting)
            {
                TotalCoinsDisplay.text = targetcoinbalance.ToString(); 
                CoinAnimation.Stop();
                yield return null;
            }
            yield return null;
        }
        TotalCoinsDisplay.text = targetcoinbalance.ToString();
        CoinAnimation.Stop();
    }
    public void WatchVideoToResetRewardTimer()
    {
        Debug.Log("watch video to reset reward");
        // Marks the rewarded video as being for the timer reset, then shows it.
        RALVENIXGameConstants.isWatchVideoForRewardScreen = true;
        RALVENIXAdHelper.ShowRewardedVideo();
    }

    void OnApplicationFocus(bool focus)
    {
    }
    public void WatchVideoToDoubleCoins()
    {
        // Marks the rewarded video as being for doubling, then shows it.
        RALVENIXGameConstants.isWatchVideoForRewardDoubleCoin = true;
        RALVENIXAdHelper.ShowRewardedVideo();
    }
    /// <summary>
    /// Credits the last box's coins again, so the screen total doubles. It then hides the double
    /// button and rebuilds the screen after 5 s through an Invoke by name.
    /// </summary>
    public void GiveDoubleCoins()
    {
        int _coins = _coinsWon;
        RALVENIXFirebaseHelper.LogFireBaseEvent("freegift_video_watched", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString().ToLower(), false);
        if (RALVENIXGameConstants.gameModePlayed == GameMode.Open_World)
            RALVENIXFirebaseHelper.LogFireBaseEvent("freegift_video_watched", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString().ToLower(), false);
        else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme)
            RALVENIXFirebaseHelper.LogFireBaseEvent("freegift_video_watched", "chapter_played", "extreme", false);
        else
            RALVENIXFirebaseHelper.LogFireBaseEvent("freegift_video_watched", "chapter_played", "day", false);
        RALVENIXFirebaseHelper.LogFireBaseEvent("freegift_video_watched", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, false);
        RALVENIXFirebaseHelper.LogFireBaseEvent("freegift_video_watched", "doubleit_video_source", RALVENIXGameConstants.rewardsystemClickedFrom, false);
        RALVENIXFirebaseHelper.LogFireBaseEvent("freegift_video_watched", "coins", _coins.ToString(), true);
        RALVENIXFirebaseHelper.LogFireBaseEvent("video_watched_cumulative", "freegift_doubleit", RALVENIXGameConstants.rewardsystemClickedFrom, false);
        CoinsWonCaptionText.text = TotalCoinsWonText.FormatValue();
        UpdateCoinsWonPanel(_coins);
        DoubleItButton.gameObject.SetActive(false);
        Invoke("CloseCoinsWonPanel", 5f);
    }
    /// <summary>
    /// Unloads the additive Rewards scene and refreshes whichever free-gift panel is open beneath
    /// it. The claim buttons appear only if a reward is still available.
    /// </summary>
    public void CloseRewardInterface()
    {
        RALVENIXGameConstants.RewardsOpen = false;

        SceneManager.UnloadSceneAsync("Rewards");
        if (InterimScreen.instance && InterimScreen.instance.FreeGiftPopup.activeInHierarchy)
        {
            InterimScreen.instance.FreeGiftCollectButton.SetActive(RewardSystem.instance.isRewardAvailable || RewardSystem.instance.isRewardAvailablebyVideo);
            InterimScreen.instance.FreeGiftCollectedText.SetActive(!(RewardSystem.instance.isRewardAvailable || RewardSystem.instance.isRewardAvailablebyVideo));
            InterimScreen.instance.CoinsEarnedText.text = (RALVENIXGameConstants.totallevelCoinsEarned + _totalcoinsearned).ToString();
        }
        if (LevelProgrssionPanel.instance && LevelProgrssionPanel.instance.FreeGiftPanel.activeInHierarchy)
        {
            LevelProgrssionPanel.instance.ClaimButton.SetActive(RewardSystem.instance.isRewardAvailable || RewardSystem.instance.isRewardAvailablebyVideo);
            LevelProgrssionPanel.instance.CollectedText.SetActive(!(RewardSystem.instance.isRewardAvailable || RewardSystem.instance.isRewardAvailablebyVideo));

        }
    }
    /// <summary>
    /// The back action first leaves the coins-won panel; a second press closes the screen.
    /// </summary>
    public void Goback()
    {
        if (CoinsWonPanel.activeInHierarchy)
        {
            CloseCoinsWonPanel();
        }
        else
        {
            CloseRewardInterface();
        }
    }
    /// <summary>
    /// While this screen is enabled, the bottom menu's canvas group is hidden and ignores input.
    /// </summary>
    void OnEnable()
    {
        if (MenuBottomToggle.instance)
        {
            MenuBottomToggle.instance.gameObject.GetComponentInParent<CanvasGroup>().alpha = 0;
            MenuBottomToggle.instance.gameObject.GetComponentInParent<CanvasGroup>().interactable = false;
            MenuBottomToggle.instance.gameObject.GetComponentInParent<CanvasGroup>().blocksRaycasts = false;
        }
        RALVENIXAdHelper.ToggleBanner(false);
    }

    void OnDisable()
    {
        if (MenuBottomToggle.instance)
        {
            MenuBottomToggle.instance.gameObject.GetComponentInParent<CanvasGroup>().alpha = 1;
            MenuBottomToggle.instance.gameObject.GetComponentInParent<CanvasGroup>().interactable = true;
            MenuBottomToggle.instance.gameObject.GetComponentInParent<CanvasGroup>().blocksRaycasts = true;
        }
        // The banner comes back only on the GameOver and InterimScreen scenes.
        if (RALVENIXGameConstants.CurrentScene == "GameOver" || RALVENIXGameConstants.CurrentScene == "InterimScreen")
        {
            RALVENIXAdHelper.ToggleBanner(true);
        }
    }
}
