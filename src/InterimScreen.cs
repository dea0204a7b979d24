/*
 * Runs the win screen shown after a level: Start fills the star caption, coin and blueprint
 * totals, logs end-of-level analytics, copies the per-car popup flags, then picks one right-side
 * offer and one left-side upsell. Most state is shared through static RALVENIXGameConstants fields
 * and PlayerPrefs or P31Prefs keys, so choices rotate across visits instead of within one screen.
 * The left upsell follows a saved counter over "IAP:name" entries, and each pack it shows also
 * advances a second saved counter for store combos. The CoinsEarnedAmount setter fires an event
 * that OnEnable binds to the coin text, so each change to the earned amount redraws it. Public
 * methods are button handlers for replay, next, rating, double coins, the free gift and car or
 * chapter unlocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameFramework.Localisation.ObjectModel;
using GameFramework.GameObjects.Components;
using GameFramework.GameStructure;
using GameFramework.GameStructure.GameItems.ObjectModel;
using GameFramework;

public class InterimScreen : MonoBehaviour {

    /// <summary>
    /// Width of the coin window below a car's price in which CheckCarAvailableWithinRange treats
    /// the car as nearly affordable; Start copies it from InterimScreenCarPriceRange.
    /// </summary>
    private int priceRange;
    /// <summary>
    /// Index into DynamicCars, in unsorted order, of the car last found by
    /// CheckCarAvailableWithinRange.
    /// </summary>
    private int nearestCarAvailableNum;
    private int randomCarAvailableNum;
    private bool carAvailableWithinRange;
    /// <summary>
    /// Coins still missing for that car, for example price 5000 and balance 4200 give 800.
    /// </summary>
    private int coinsRequiredToUnlockCar;

    /// <summary>
    /// Name of the IAP pack the combo popup is showing; both the analytics rotation and the store
    /// combo rotation write it.
    /// </summary>
    string storeComboName = string.Empty;
    string IAPCarName = string.Empty;
    /// <summary>
    /// In-memory copy of the per-car "unlock popup shown" flags. The 141 only reserves capacity:
    /// the list starts empty and its length comes from the Add calls in Start, and
    /// ShowingCarUnlockPoupup saves the whole list back as one array.
    /// </summary>
    public List<bool> _CarPopUpshown = new List<bool>(141);
    /// <summary>
    /// Upper bound for the car loops; the loops in Start are also capped by the length of the
    /// stored flag array.
    /// </summary>
    int totalCarsInResources = 141;

    public static InterimScreen instance;
    /// <summary>
    /// Chosen by ShouldShowChapterUnlockPopup and read by ChapterUnlockPopupDriveNow, so the popup
    /// check has to run before that button handler.
    /// </summary>
    GameMode ChapterModeToUnlock;

    public static bool GarageFromInterimScreen;
    /// <summary>
    /// Bonus offered by the double coin popup; SetStars_Coins sets it and GiveDoubleCoins pays it.
    /// </summary>
    public int DoubleCoinAmount;

    [Header("Gameobjects")]
    public GameObject comboPromoPopup;
    /// <summary>
    /// Filled in Awake from the IAPButton children of comboPromoPopup; the panel toggled for each
    /// button is its parent object, not the button itself.
    /// </summary>
    public List<IAPButton> comboPromoPopups;
    public Transform carSpawnPoint;
    public GameObject carCamera;
    public GameObject mainCamera;

    public GameObject chapterUnlockedPopup, rateUsPanel, FreeGiftPopup, FreeGiftCollectedText, FreeGiftCollectButton;
    public GameObject DoubleCoinPopUp, DoubleCoinCollectedText, DoubleCoinCollectButton;

    [Header("UI")]
    public Image chapterUnlockPopupIcon;
    public Text chapterUnlockedInfoText;

    /// <summary>
    /// StarCaptionText is indexed with currentStarCount - 1, so the star count has to be 1 to 3.
    /// </summary>
    [Tooltip("0 - for 1 star , 1 - 2 stars , 2 - 3 stars")]
    public LocalisableText[] StarCaptionText = new LocalisableText[3];

    public Text captionText;

    private int _coinsEarnedAmount;
    /// <summary>
    /// Each assignment also writes totallevelCoinsEarnedAfterAllBonus and raises
    /// CoinsEarnedUpdated, which keeps the shared total and the on-screen text in step with this
    /// value.
    /// </summary>
    public int CoinsEarnedAmount
    {
        get
        {
            return _coinsEarnedAmount;
        }
        set
        {
            _coinsEarnedAmount = value;
            RALVENIXGameConstants.totallevelCoinsEarnedAfterAllBonus = value;
            CoinsEarnedUpdated.Invoke();
        }
    }

    /// <summary>
    /// Saved flag that alternates the right-side offer between double coins and the free gift; the
    /// setter saves PlayerPrefs at once so the choice lasts through a restart.
    /// </summary>
    public bool isInterimDoubleCoinShown {
        get {
            return PlayerPrefsX.GetBool ("isInterimDoubleCoinShown");
        }
        set {
            PlayerPrefsX.SetBool ("isInterimDoubleCoinShown", value);
            PlayerPrefs.Save ();
        }
    }
    public Text CoinsEarnedText;
    public Text BluePrintEarnedText;

    public UnityEvent CoinsEarnedUpdated = new UnityEvent();

    /// <summary>
    /// Recomputed from 0 on each ShowingCarUnlockPoupup call as the highest price among cars that
    /// qualify for the car popup.
    /// </summary>
    public int highestCarUnlockPrice;

    /// <summary>
    /// Records whether the upsell entry visited last showed nothing;
    /// IncrementInterimScreenUpsellOrderCounter reads it when the counter wraps.
    /// </summary>
    private bool nothingToShow;
    /// <summary>
    /// Set at most once per screen instance, which limits the upsell order to one restart in a
    /// single visit.
    /// </summary>
    private bool upsellOrderRestarted;
    /// <summary>
    /// Counts owned packs skipped by ShowStoreComboUpsellPopup so its self-calls end after one pass
    /// over the order.
    /// </summary>
    private int storeCombosOwned;

    public static bool comingFromInterimScreenPopup = false;

    private string[] InterimScreenCarIAPText =
        new string[6]
    {
       "Rule the road with this car",
       "Own the road with this car",
       "Make people stare with this car",
       "Make people jealous! Get this car",
       "You deserve this car",
       "Amazing people need amazing cars! Get this now!"

    };

    /// <summary>
    /// Awake runs before Start, so comboPromoPopups is filled before Start hides its panels and
    /// before any upsell looks a pack up in it.
    /// </summary>
    void Awake()
    {
        instance = this;
        LoadComboPopUps();
    }

    void LoadComboPopUps()
    {
        // Without the includeInactive argument, GetComponentsInChildren returns only buttons on
        // active objects, so only buttons active at Awake go into the list.
        var popups = comboPromoPopup.GetComponentsInChildren<IAPButton>();
        comboPromoPopups = popups.ToList();
    }

    // Use this for initialization
    void Start()
    {
        // These bonus totals are cleared on every visit so amounts from an earlier screen are not
        // carried into this one's payouts or logs.
        RALVENIXGameConstants.interimDoubleCoinsEarned = 0;
        RALVENIXGameConstants.rewardSystemCoinsEarned = 0;
        // This must run before the logs and the popup logic. It sets CoinsEarnedAmount and DoubleCoinAmount,
        // and GiveDoubleCoins later relies on both.
        SetStars_Coins();
        RALVENIXFirebaseHelper.LogFireBaseEvent("interim_and_win_screen", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString ().ToLower (), false);
        if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy) {
            RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_and_win_screen", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString ().ToLower (), false);
        } else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme) {
            RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_and_win_screen", "chapter_played", "extreme", false);
        } else {
            RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_and_win_screen", "chapter_played", "day", false);
        }
        RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_and_win_screen", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, true);
        // Whole seconds since the level started, with the fraction dropped: 95.7 seconds are
        // logged as 95.
        long timetaken = (long)(System.DateTime.Now - RALVENIXGameConstants.levelStartTime).TotalSeconds;

        RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString ().ToLower (), false);
        if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy) {
            RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString ().ToLower (), false);
        } else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme) {
            RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "chapter_played", "extreme", false);
        } else {
            RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "chapter_played", "day", false);
        }

        RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, false);
        RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "closing_coin_balance", ScoreManager.GetCoinBalance (), false);
        RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "end_reason", "win", false);
        // totallevelCoinsEarnedAfterAllBonus was just set by SetStars_Coins through
        // CoinsEarnedAmount, so the logged amount leaves out the double coin bonus, which can only
        // come later.
        RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "coin_earned", RALVENIXGameConstants.totallevelCoinsEarnedAfterAllBonus, false);
        // The logged XP balance adds this level's XPEarned to totalXPCount.
        RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "closing_xp_balance", RALVENIXGameConstants.totalXPCount + RALVENIXGameConstants.XPEarned, false);
        RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "closing_bp_balance", ScoreManager.GetBluePrintsBalance (), false);
        RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "closing_key_balance", ScoreManager.GetKeysBalance (), false);
        RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "xp_earned", RALVENIXGameConstants.XPEarned, false);
        RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "coin_deducted", RALVENIXGameConstants.totallevelCoinsDeducted, false);
        RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "stars", RALVENIXGameConstants.currentStarCount, false);
        RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "level_time", (int)timetaken, false);
        RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "revive_video_watched", RALVENIXGameConstants.reviveVideoWatched.ToString (), false);
        RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "xp_coins_collected", RALVENIXGameConstants.XPLevelBonus, false);
        RALVENIXFirebaseHelper.LogFireBaseEvent ("end_level", "blueprint_collect", RALVENIXGameConstants.BluePrintsEarned, true);

        priceRange = RALVENIXGameConstants.InterimScreenCarPriceRange;
        // When neither the ALL_CARS_CHAPTERS_NOADS pack nor the NO_ADS pack is bought, the flags
        // are copied unchanged. Otherwise every stored flag is set to true first, and
        // ShowingCarUnlockPoupup skips any car whose flag is true, so it finds no car at all.
        if (!G2WIAPHelper.instance.Store_IAPPacks[(int)IAP_StorePacks.ALL_CARS_CHAPTERS_NOADS].IsPurchased &&
            !G2WIAPHelper.instance.Store_IAPPacks[(int)IAP_StorePacks.NO_ADS].IsPurchased)
        {
            for (var i = 0; i < totalCarsInResources; i++)
            {
                // Cars past the end of the stored flag array get no entry, so the list length is
                // the smaller of 141 and that array's length.
                if (i < RALVENIXGameConstants.isCarUnlockPopUpShown.Length)
                {
                    _CarPopUpshown.Add(RALVENIXGameConstants.isCarUnlockPopUpShown[i]);
                }
            }
        }
        else
        {
            for (var i = 0; i < totalCarsInResources; i++)
            {
                if (i < RALVENIXGameConstants.isCarUnlockPopUpShown.Length)
                {
                    RALVENIXGameConstants.isCarUnlockPopUpShown[i] = true;
                    _CarPopUpshown.Add(RALVENIXGameConstants.isCarUnlockPopUpShown[i]);
                }

            }
        }

        // Every combo panel is hidden here, so at most the one chosen later by
        // ShowCorrectStorePopupImage becomes visible.
        for (var i = 0; i < comboPromoPopups.Count; i++)
        {
            comboPromoPopups[i].transform.parent.gameObject.SetActive(false);
        }

        InterimLeftPanelPopUps ();
        IntrimScreenPopupsNew();


        // ShouldShowRateUsPopup advances the win counter as a side effect, so it runs on every
        // visit even when no panel opens.
        if (ShouldShowRateUsPopup())
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("rate_us");
            ShowingRateUsPopup();
        }

        // The banner is shown only while the XP panel is inactive at Start; later changes to that
        // panel do not toggle the banner.
        if (!InterimScreenXPManager._inst.XPPanel.activeInHierarchy) {
            RALVENIXAdHelper.ToggleBanner(true);
        } else {
            RALVENIXAdHelper.ToggleBanner(false);
        }
    }

    /// <summary>
    /// With the FreeGift setting, visits alternate. When the flag is false, double coins are shown
    /// and the flag is set. On the next visit the flag is true, so the gift is shown if a reward is
    /// ready and the flag is cleared. If no reward is ready, double coins are shown and the flag
    /// stays true, so the gift is tried again next time. With any other setting, only double coins
    /// are shown.
    /// </summary>
    void InterimLeftPanelPopUps () {
        // Both panels are hidden first, and each branch below then activates exactly one of them.
        FreeGiftPopup.SetActive (false);
        DoubleCoinPopUp.SetActive (false);
        if (RALVENIXGameConstants.ShowFreeGiftOnInterim == (int)ShowFreeGiftOnInterim.FreeGift) {
            if (isInterimDoubleCoinShown) {
                if (RewardSystem.instance.isRewardAvailable || RewardSystem.instance.isRewardAvailablebyVideo) {
                    FreeGiftPopup.SetActive (true);
                    FreeGiftCollectedText.SetActive (false);
                    isInterimDoubleCoinShown = false;
                } else {
                    DoubleCoinPopUp.SetActive (true);
                }
            } else {
                DoubleCoinPopUp.SetActive (true);
                isInterimDoubleCoinShown = true;
            }
        } else {
            DoubleCoinPopUp.SetActive (true);
        }

        // The logged choice is read back from activeInHierarchy, which is false when a parent is
        // inactive, even right after SetActive(true).
        if (FreeGiftPopup.activeInHierarchy) {
            RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_right", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString ().ToLower (), false);
            if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy) {
                RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_right", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString ().ToLower (), false);
            } else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme) {
                RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_right", "chapter_played", "extreme", false);
            } else {
                RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_right", "chapter_played", "day", false);
            }
            RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_right", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, false);
            RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_right", "interim_popup_shown_right", "free_gift", false);
            RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_right", "action", "shown", true);
        } else {
            RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_right", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString ().ToLower (), false);
            if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy) {
                RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_right", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString ().ToLower (), false);
            } else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme) {
                RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_right", "chapter_played", "extreme", false);
            } else {
                RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_right", "chapter_played", "day", false);
            }
            RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_right", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, false);
            RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_right", "interim_popup_shown_right", "double_coins_video", false);
            RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_right", "action", "shown", true);
        }

    }

    /// <summary>
    /// Plays the InterimOption state machine unless a chapter popup takes the slot. In state 2 it
    /// runs the analytics rotation. In state 3 it tries the car popup, moving to 4 if it showed,
    /// and otherwise shows a store combo. In state 4 it returns to 3 and shows a store combo. So in
    /// states 3 and 4 the car popup and the store combo alternate across visits, and
    /// IncrementComboCounter also forces state 3 when its counter wraps.
    /// </summary>
    void IntrimScreenPopups()
    {
        if (ShouldShowChapterUnlockPopup())
        {
            Debug.Log("Chapter Unlock " + ShouldShowChapterUnlockPopup());
        }
        else
        {
            if (InterimOption == 2)
            {
                ShowAnalyticsUpsellPopupOrder();
            }
            else if (InterimOption == 3)
            {
                if (ShowingCarUnlockPoupup())
                {
                    InterimOption = 4;
                }
                else
                {
                    ShowStoreComboUpsellPopup();
                }
            }
            else if (InterimOption == 4)
            {

                InterimOption = 3;
                ShowStoreComboUpsellPopup();
            }

        }
        Debug.Log("Interim: " + InterimOption);
    }

    /// <summary>
    /// The path Start uses: only the analytics upsell rotation runs.
    /// IncrementInterimScreenUpsellOrderCounter calls it again when it restarts the order.
    /// </summary>
    void IntrimScreenPopupsNew()
    {
        ShowAnalyticsUpsellPopupOrder();
    }


    /// <summary>
    /// The counter goes up on each win, and every fifth call returns true and resets it: calls 1 to
    /// 4 return false and call 5 returns true.
    /// </summary>
    bool ShouldShowRateUsPopup()
    {
        RALVENIXGameConstants.RateUsGameWinCounter += 1;
        if (RALVENIXGameConstants.RateUsGameWinCounter >= 5)
        {
            RALVENIXGameConstants.RateUsGameWinCounter = 0;
            return true;
        }
        return false;
    }

    /// <summary>
    /// On days 1 to 3 from DateMaster, the panel opens only if that day's 3-star count is at least
    /// 5, the panel has not been shown that day and no rating is recorded. The method returns true
    /// for days 1 to 3 even when the panel stays closed and false on other days, and Start does not
    /// use the result.
    /// </summary>
    bool ShowingRateUsPopup()
    {
        switch (DateMaster.instance.returnDays())
        {
            case 1:
                if(RALVENIXGameConstants.RateUs_3_StarCountDay_1 >= 5 && !RALVENIXGameConstants.RateUs_3_StarPopupShownDay_1 && !RALVENIXGameConstants.RateUsDone){
                    rateUsPanel.SetActive (true);
                    RALVENIXGameConstants.RateUs_3_StarPopupShownDay_1 = true;
                }
                return true;
            case 2:
                if(RALVENIXGameConstants.RateUs_3_StarCountDay_2 >= 5 && !RALVENIXGameConstants.RateUs_3_StarPopupShownDay_2 && !RALVENIXGameConstants.RateUsDone){
                    rateUsPanel.SetActive (true);
                    RALVENIXGameConstants.RateUs_3_StarPopupShownDay_2 = true;
                }
                return true;
            case 3:
                if(RALVENIXGameConstants.RateUs_3_StarCountDay_3 >= 5 && !RALVENIXGameConstants.RateUs_3_StarPopupShownDay_3 && !RALVENIXGameConstants.RateUsDone){
                    rateUsPanel.SetActive (true);
                    RALVENIXGameConstants.RateUs_3_StarPopupShownDay_3 = true;
                }
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Only closes the panel; the Escape key in Update calls this as well.
    /// </summary>
    public void RateUsPopupLater () {
        rateUsPanel.SetActive (false);
    }

    /// <summary>
    /// When offline, the panel closes but RateUsDone stays false, so a later day that meets its own
    /// conditions can still open it.
    /// </summary>
    public void RateGame () {
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            rateUsPanel.SetActive (false);
            RALVENIXGameConstants.RateUsDone = true;
            Application.OpenURL ("market://details?id=com.ralnovan.drivingacademy2"); // This will open google store
        } else {
            rateUsPanel.SetActive (false);
        }
    }

    /// <summary>
    /// Works in two passes over SortedDynamicCars. The first finds the highest price among cars
    /// that are affordable, not asset bundles, not unlocked and not yet offered. The second takes
    /// the first car that also is not the current car, can be unlocked with coins, has a nonzero
    /// price and costs exactly that highest price. If the highest price belongs only to a car the
    /// second pass rejects, no popup is shown. Example: balance 3000 with candidates at 1000 and
    /// 2500 gives a highest price of 2500, and the car at 2500 is offered.
    /// </summary>
    bool ShowingCarUnlockPoupup() {
        highestCarUnlockPrice = 0;

        for (var i = 0; i < CarDynamicData.carDynamicData.SortedDynamicCars.Count; i++)
        {
            if (ScoreManager.GetCoinBalance() >= CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue)
            {
                if (!CarDynamicData.carDynamicData.SortedDynamicCars[i]._IsAssetBundle)
                {
                    if (!CarDynamicData.carDynamicData.SortedDynamicCars[i]._IsCarUnlocked)
                    {
                        if (!P31Prefs.getBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName))
                        {
                            // isCarUnlockPopUpShown is indexed by the sorted position, so the
                            // stored flags must follow SortedDynamicCars order.
                            if(!RALVENIXGameConstants.isCarUnlockPopUpShown[i])
                            {
                                if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue >= highestCarUnlockPrice) {
                                    highestCarUnlockPrice = CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue;
                                }
                            }
                        }
                    }
                }
            }
        }

        for (var i = 0; i < CarDynamicData.carDynamicData.SortedDynamicCars.Count; i++) {
            if (P31Prefs.getString ("CurrentCar") != CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName) {
                if (CarDynamicData.carDynamicData.SortedDynamicCars [i]._UnlockByCoin) {
                    if (!CarDynamicData.carDynamicData.SortedDynamicCars [i]._IsAssetBundle) {
                        if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue != 0) {
                            if (!P31Prefs.getBool (RALVENIXGameConstants.KEY_ISCARUNLOCKED + CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName)) {
                                if (ScoreManager.GetCoinBalance () >= CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue && !RALVENIXGameConstants.isCarUnlockPopUpShown[i]) {
                                    if(CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue == highestCarUnlockPrice) {
                                        // Marks this car as offered and saves the whole flag list
                                        // under "isCarUnlockPopUpShown", then empties the
                                        // in-memory copy.
                                        _CarPopUpshown[i] = true;
                                        PlayerPrefsX.SetBoolArray("isCarUnlockPopUpShown", _CarPopUpshown.ToArray());
                                        PlayerPrefs.Save();
                                        _CarPopUpshown.Clear();

                                        // Stores the sorted index for DriveNow, which reads it to
                                        // charge for and unlock the same car.
                                        RALVENIXGameConstants.CarUnlockPopUpNumber = i;
                                        Debug.Log("index " + i + "Carpopupnumber " + RALVENIXGameConstants.CarUnlockPopUpNumber);
                                        Debug.Log("UpsellCarName " + CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName);
                                        InstantiateCar (CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName);
                                        return true; 
                                    }
                                }
                            }
                        }
                    }
                }
            } 
        }
        return false;
    }

    /// <summary>
    /// Charges the price of the car at CarUnlockPopUpNumber, marks it unlocked and makes it the
    /// current car, then saves. It uses the index left by ShowingCarUnlockPoupup and does not check
    /// the balance again.
    /// </summary>
    public void DriveNow (){
        ScoreManager.UpdateCoinBalance(- CarDynamicData.carDynamicData.SortedDynamicCars [RALVENIXGameConstants.CarUnlockPopUpNumber]._CoinValue);
        P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName, true);
        P31Prefs.setString ("CurrentCar", CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.CarUnlockPopUpNumber]._CarName);
        PlayerPrefs.Save();
        RALVENIXGameConstants.CarUnlockBlip = false;
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Scans DynamicCars in unsorted order for the first car that is locked, can be unlocked with
    /// coins, has a range flag of 0, and has a price no more than priceRange above the balance
    /// while still costing more than the balance. Example: with range 1000 and price 5000, a
    /// balance of 4200 matches and needs 800 more, while 3900 does not match. The matched car's
    /// flag becomes 1 so it is not picked again. The loop reads 141 entries, so DynamicCars and the
    /// flag array need at least that many.
    /// </summary>
    bool CheckCarAvailableWithinRange()
    {
        int[] tempCarWithinRangeArr = RALVENIXGameConstants.CarWithinRangePopupShownForCar;
        for (int j = 0; j < totalCarsInResources; j++)
        {
            Debug.Log("Car within range " + CarDynamicData.carDynamicData.DynamicCars[j]._CoinValue);
            if (!CarDynamicData.carDynamicData.DynamicCars[j]._IsCarUnlocked && CarDynamicData.carDynamicData.DynamicCars[j]._UnlockByCoin && tempCarWithinRangeArr[j]==0 &&
                ScoreManager.GetCoinBalance() >= CarDynamicData.carDynamicData.DynamicCars[j]._CoinValue - priceRange && ScoreManager.GetCoinBalance() < CarDynamicData.carDynamicData.DynamicCars[j]._CoinValue)
            {
                coinsRequiredToUnlockCar = CarDynamicData.carDynamicData.DynamicCars[j]._CoinValue - ScoreManager.GetCoinBalance();

                Debug.Log("Nearest Car " + CarDynamicData.carDynamicData.DynamicCars[j]._CarName + " coind req: " + CarDynamicData.carDynamicData.DynamicCars [j]._CoinValue + " coin bal: " + ScoreManager.GetCoinBalance() + " price " + priceRange + " nearestCarAvailableNum: " + j);
                nearestCarAvailableNum = j; 
                tempCarWithinRangeArr[j] = 1;
                RALVENIXGameConstants.CarWithinRangePopupShownForCar = tempCarWithinRangeArr;
                return true;
            }
        }
        return false;
    }

    void SetCamera(string carName)
    {
        _DynamicCarProperties car = CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == carName);
    }

    /// <summary>
    /// Only the entry whose index equals the saved counter is acted on, and entries must look like
    /// "IAP:name"; any other prefix shows nothing and advances the counter. When an entry shows
    /// nothing, the counter moves up and the loop's next index then matches it, so the following
    /// entry is tried in the same call. Example: with counter 0, if entry 0 is owned, the counter
    /// becomes 1 and entry 1 is shown at i = 1. Skips past the last entry are handled by the
    /// restart in IncrementInterimScreenUpsellOrderCounter.
    /// </summary>
    void ShowAnalyticsUpsellPopupOrder()
    {
        for (var i = 0; i < RALVENIXGameConstants.GetInterimScreenAnalyticsUpsellOrder.Length; i++)
        {
            var upsell = RALVENIXGameConstants.GetInterimScreenAnalyticsUpsellOrder[i];
            var curComboUpsellName = upsell.Split(':');
            if (i == RALVENIXGameConstants.InterimScreenAnalyticsUpsellOrderCounter)
            {
                if(curComboUpsellName[0] == "IAP"){
                    // The ALL_CARS_CHAPTERS_NOADS pack is the fallback. A match in Store_IAPPacks
                    // replaces it; otherwise a match in Category_IAPPacks does.
                    IAPPack IAppack = G2WIAPHelper.instance.Store_IAPPacks.Find(x => x.IAPName == "ALL_CARS_CHAPTERS_NOADS");
                    if(G2WIAPHelper.instance.Store_IAPPacks.Exists(x => x.IAPName == curComboUpsellName[1]))
                        IAppack = G2WIAPHelper.instance.Store_IAPPacks.Find(x => x.IAPName == curComboUpsellName[1]);
                    else
                        if (G2WIAPHelper.instance.Category_IAPPacks.Exists(x => x.IAPName == curComboUpsellName[1]))
                        IAppack = G2WIAPHelper.instance.Category_IAPPacks.Find(x => x.IAPName == curComboUpsellName[1]);

                    // Consumable packs are shown even if they were bought before, because they can
                    // be bought again.
                    if(IAppack._isConsumable)
                    {
                        //show other store combo popup
                        comboPromoPopup.SetActive(true);
                        storeComboName = curComboUpsellName[1];

						RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString().ToLower(), false);
						if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy) {
							RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString ().ToLower (), false);
						} else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme) {
							RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "chapter_played", "extreme", false);
						} else {
							RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "chapter_played", "day", false);
						} 
						RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, false);
						RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "interim_popup_shown_left", IAppack.IAPName, false);
						RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "action", "shown", true);

                        // Besides choosing the panel, this call advances the store combo counter,
                        // so the two rotations move together.
                        ShowCorrectStorePopupImage(curComboUpsellName[1]);

                        nothingToShow = false;
                        IncrementInterimScreenUpsellOrderCounter();
                        break;
                    }
                    // A non-consumable pack is offered only while it is unbought; an owned one
                    // falls through to the skip below.
                    if(!IAppack.IsPurchased){
                        //show other store combo popup
                        comboPromoPopup.SetActive(true);
                        storeComboName = curComboUpsellName[1];

						RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString().ToLower(), false);
						if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy) {
							RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString ().ToLower (), false);
						} else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme) {
							RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "chapter_played", "extreme", false);
						} else {
							RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "chapter_played", "day", false);
						} 
						RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, false);
						RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "interim_popup_shown_left", IAppack.IAPName, false);
						RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "action", "shown", true);


						ShowCorrectStorePopupImage(curComboUpsellName[1]);

                        nothingToShow = false;
                        IncrementInterimScreenUpsellOrderCounter();
                        break;
                    }
                    nothingToShow = true;
                    IncrementInterimScreenUpsellOrderCounter();
                }
                else
                {
                    nothingToShow = true;
                    IncrementInterimScreenUpsellOrderCounter();
                }
            }
       }
    }

    /// <summary>
    /// When the counter wraps, every chapter unlock popup flag is reset so chapters can be offered
    /// again. If the last entry showed nothing, the order restarts from entry 0 in the same visit,
    /// once, so an order in which every entry shows nothing ends.
    /// </summary>
    void IncrementInterimScreenUpsellOrderCounter()
    {
        RALVENIXGameConstants.InterimScreenAnalyticsUpsellOrderCounter += 1;
        if (RALVENIXGameConstants.InterimScreenAnalyticsUpsellOrderCounter >= RALVENIXGameConstants.GetInterimScreenAnalyticsUpsellOrder.Length)
        {
            Debug.Log("restting chapter popupshown");
            foreach(var eachGameMode in (GameMode[])Enum.GetValues(typeof(GameMode)))
            {
                // Open_World is skipped here, as it is in ShouldShowChapterUnlockPopup, so its
                // flag is never touched.
                if(eachGameMode != GameMode.Open_World){
                    P31Prefs.setBool(RALVENIXGameConstants.KEY_CHAPTERUNLOCKPOPUPSHOWN + eachGameMode, false);
                    PlayerPrefs.Save();
                }
            }

            RALVENIXGameConstants.InterimScreenAnalyticsUpsellOrderCounter = 0;
            if(nothingToShow && !upsellOrderRestarted)
            {
                upsellOrderRestarted = true;
                // This call re-enters ShowAnalyticsUpsellPopupOrder from entry 0. If that pass
                // also wraps, upsellOrderRestarted is already set, so no further restart happens.
                IntrimScreenPopupsNew();
            }
        }
    }

    /// <summary>
    /// Shows the store combo at the saved counter and skips packs that are already bought by
    /// calling itself again, once for each pack in IntermScreenStoreUpsellOrder at most, so it ends
    /// when every pack is owned. "budget" is the fallback pack when the name is not found.
    /// </summary>
    void ShowStoreComboUpsellPopup()
    {
        Debug.Log("InterimScreenStoreComboUpsellCounter " + RALVENIXGameConstants.InterimScreenStoreComboUpsellCounter.ToString());
        comboPromoPopup.SetActive (true);
        storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder[RALVENIXGameConstants.InterimScreenStoreComboUpsellCounter];

		// The lookup order is the same as in the analytics path, but this path falls back to the
		// "budget" pack.
		IAPPack IAppack = G2WIAPHelper.instance.Store_IAPPacks.Find (x => x.IAPName == "budget");
		if (G2WIAPHelper.instance.Store_IAPPacks.Exists (x => x.IAPName == storeComboName))
			IAppack = G2WIAPHelper.instance.Store_IAPPacks.Find (x => x.IAPName == storeComboName);
		else if (G2WIAPHelper.instance.Category_IAPPacks.Exists (x => x.IAPName == storeComboName))
			IAppack = G2WIAPHelper.instance.Category_IAPPacks.Find (x => x.IAPName == storeComboName);

        // When the pack is unbought, ShowCorrectStorePopupImage also advances the counter, so the
        // next visit starts at the following pack.
        if (!IAppack.IsPurchased) {
            ShowCorrectStorePopupImage (storeComboName);
        } else if (++storeCombosOwned < RALVENIXGameConstants.IntermScreenStoreUpsellOrder.Length) {
            IncrementComboCounter ();
            ShowStoreComboUpsellPopup ();
        }
    }

    /// <summary>
    /// Wraps the combo counter to 0 and forces InterimOption back to 3. Example: with 4 packs,
    /// counter 3 becomes 4, then 0.
    /// </summary>
    void IncrementComboCounter()
    {
        RALVENIXGameConstants.InterimScreenStoreComboUpsellCounter += 1;
        if (RALVENIXGameConstants.InterimScreenStoreComboUpsellCounter >= RALVENIXGameConstants.IntermScreenStoreUpsellOrder.Length)
        {
            InterimOption = 3;
            RALVENIXGameConstants.InterimScreenStoreComboUpsellCounter = 0;
        }
    }

    /// <summary>
    /// The name must match the pack of a collected button; otherwise Find returns null and the
    /// following access throws. Only the matched panel is left active.
    /// </summary>
    void ShowCorrectStorePopupImage(string name)
    {
        for (var i = 0; i < comboPromoPopups.Count; i++)
        {
           comboPromoPopups[i].transform.parent.gameObject.SetActive(false);
        }
        comboPromoPopups.Find(x => x.Get_IAPPack().IAPName == name).transform.parent.gameObject.SetActive(true);
        IncrementComboCounter();
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so this listener is in place when SetStars_Coins first
    /// sets CoinsEarnedAmount and the text is filled from that first assignment.
    /// </summary>
    void OnEnable()
    {
        CoinsEarnedUpdated.AddListener(() =>
        {
            CoinsEarnedText.text = CoinsEarnedAmount.ToString();
        }
        );
    }

    /// <summary>
    /// Loads the prefab at "CarsPrefab/" plus the car name from Resources, so a prefab must exist
    /// at that path. It places the car at the spawn point and hides an "Interior" child if there is
    /// one.
    /// </summary>
    void InstantiateCar(string carName)
    {
        GameObject car = Instantiate (Resources.Load ("CarsPrefab/" + carName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
        Transform inside = car.transform.Find ("Interior");

        if (inside != null) {
            inside.gameObject.SetActive (false);
        }

        // Setting transform.parent keeps the world position and rotation already taken from the
        // spawn point.
        car.transform.parent = carSpawnPoint.transform;
        SetCamera (carName);
    }

    /// <summary>
    /// Only records which store tab to open; loading the store is left to whatever runs next.
    /// </summary>
    public void OpenStore()
    {
        RALVENIXGameConstants._storepreference = StorePreference.CARPACKS;
    }


    /// <summary>
    /// These logs read gameMode and CurrentLevelNumber, unlike Start's logs, which read
    /// gameModePlayed and LastPlayedLevelNo. The GameOver scene then replaces this one.
    /// </summary>
    public void ShowEndScreen()
    {
        RALVENIXFirebaseHelper.LogFireBaseEvent("interim_and_win_screen_action", "chapter_name", RALVENIXGameConstants.gameMode.ToString().ToLower(), false);
        RALVENIXFirebaseHelper.LogFireBaseEvent("interim_and_win_screen_action", "current_level_played", RALVENIXGameConstants.CurrentLevelNumber, false);
        if (RALVENIXGameConstants.gameMode == GameMode.Academy)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("interim_and_win_screen_action", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString().ToLower(), false);
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.Extreme)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("interim_and_win_screen_action", "chapter_played", "extreme", false);
        }
        else
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("interim_and_win_screen_action", "chapter_played", "day", false);
        }
        RALVENIXFirebaseHelper.LogFireBaseEvent("interim_and_win_screen_action", "tap", "next", true);
        SceneManager.LoadScene("GameOver");

    }

    /// <summary>
    /// The replay markers are set before the level restarts so the restarted level can see where it
    /// came from. The interstitial check runs before RestartLevel.
    /// </summary>
    public void Replay()
    {
        RALVENIXGameConstants.levelFromSource = "replay_interim";
        RALVENIXGameConstants.isReplay = true;
        RALVENIXGameConstants.replayComingFrom = "Interim Screen";
        RALVENIXFirebaseHelper.LogFireBaseEvent("interim_and_win_screen_action", "chapter_name", RALVENIXGameConstants.gameMode.ToString().ToLower(), false);
        RALVENIXFirebaseHelper.LogFireBaseEvent("interim_and_win_screen_action", "current_level_played", RALVENIXGameConstants.CurrentLevelNumber, false);
        if (RALVENIXGameConstants.gameMode == GameMode.Academy)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("interim_and_win_screen_action", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString().ToLower(), false);
        }
        else if (RALVENIXGameConstants.gameMode == GameMode.Extreme)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("interim_and_win_screen_action", "chapter_played", "extreme", false);
        }
        else
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("interim_and_win_screen_action", "chapter_played", "day", false);
        }

        RALVENIXFirebaseHelper.LogFireBaseEvent("interim_and_win_screen_action", "tap", "replay", true);
        RALVENIXAdHelper.instance.CheckForInterstitial ();
        LevelDataManager.instance.RestartLevel();
    }

    /// <summary>
    /// Saved state for IntrimScreenPopups; it reads as 2 when the key was never written, and the
    /// setter saves at once.
    /// </summary>
    static int InterimOption
    {
        get
        {
            return PlayerPrefs.GetInt("InterimOption", 2);
        }
        set
        {
            PlayerPrefs.SetInt("InterimOption", value);
            PlayerPrefs.Save();
        }
    }

    void SetStars_Coins()
    {
        // A star count of 0 gives index -1 and throws, so currentStarCount has to be 1 to 3 here.
        captionText.text = StarCaptionText[RALVENIXGameConstants.currentStarCount - 1].FormatValue();
        CoinsEarnedAmount = RALVENIXGameConstants.totallevelCoinsEarnedMultiplied;
        // "D2" pads to two digits, so 7 blueprints show as "07".
        BluePrintEarnedText.text = RALVENIXGameConstants.BluePrintsEarned.ToString ("D2");

        // The bonus comes from the multiplied coin total, the same value just given to
        // CoinsEarnedAmount.
        DoubleCoinAmount = RALVENIXGameConstants.GetDoubleCoinAmount(RALVENIXGameConstants.totallevelCoinsEarnedMultiplied);
    }

    /// <summary>
    /// World items are looked up at the mode's enum value plus 1. The first pass considers modes
    /// other than Open_World that have not had a popup and whose world is locked. It keeps a mode
    /// when its ValueToUnlock beats the running value and the balance exceeds its stored unlock
    /// coins, and records those stored coins. The second pass shows the first such mode whose
    /// ValueToUnlock equals the recorded value, without checking the balance again. If no mode
    /// passes the first pass, the value stays 0, and a locked unseen mode whose ValueToUnlock is 0
    /// would still match.
    /// </summary>
    bool ShouldShowChapterUnlockPopup()
    {
        int nextModeToUnlockPrice = 0;
        foreach (var eachGameMode in (GameMode[])Enum.GetValues(typeof(GameMode)))
        {
            if(eachGameMode != GameMode.Open_World){
                if(!P31Prefs.getBool(RALVENIXGameConstants.KEY_CHAPTERUNLOCKPOPUPSHOWN + eachGameMode) && !Singleton<GameManager>.Instance.Worlds.GetItem((int)eachGameMode+1).IsUnlocked && 
                   Singleton<GameManager>.Instance.Worlds.GetItem((int)eachGameMode+1).ValueToUnlock > nextModeToUnlockPrice &&
                   ScoreManager.GetCoinBalance() > P31Prefs.getInt(RALVENIXGameConstants.KEY_CHAPTERUNLOCKCOINS + eachGameMode, 0))
                {
                    nextModeToUnlockPrice = P31Prefs.getInt(RALVENIXGameConstants.KEY_CHAPTERUNLOCKCOINS + eachGameMode, 0);
                }
            }
        }

        foreach (var eachGameMode in (GameMode[])Enum.GetValues(typeof(GameMode)))
        {
            if(eachGameMode != GameMode.Open_World){
                if(!P31Prefs.getBool(RALVENIXGameConstants.KEY_CHAPTERUNLOCKPOPUPSHOWN + eachGameMode) && !Singleton<GameManager>.Instance.Worlds.GetItem((int)eachGameMode+1).IsUnlocked && 
                   Singleton<GameManager>.Instance.Worlds.GetItem((int)eachGameMode+1).ValueToUnlock == nextModeToUnlockPrice )
                {
                    Debug.Log("Chapter Popup " + eachGameMode);
                    ChapterModeToUnlock = eachGameMode;
                    // The flag is saved before the popup opens, so each chapter is offered once
                    // until IncrementInterimScreenUpsellOrderCounter wraps and clears all these
                    // flags.
                    P31Prefs.setBool (RALVENIXGameConstants.KEY_CHAPTERUNLOCKPOPUPSHOWN + eachGameMode, true);
                    PlayerPrefs.Save();
                    chapterUnlockedPopup.SetActive(true);
                    chapterUnlockPopupIcon.sprite = Singleton<GameManager>.Instance.Worlds.GetItem((int)eachGameMode+1).GetSpriteByType(GameItem.LocalisableSpriteType.UnlockWindow);
                    chapterUnlockedInfoText.text = "You have enough coins to unlock this mode";

                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Charges the stored unlock coins for ChapterModeToUnlock, which are 0 when the key is
    /// missing, unlocks its world and makes it the active game mode. If no chapter popup was
    /// chosen, ChapterModeToUnlock still holds its default value.
    /// </summary>
    public void ChapterUnlockPopupDriveNow()
    {
        var coinsRequiredToUnlockChapter = P31Prefs.getInt (RALVENIXGameConstants.KEY_CHAPTERUNLOCKCOINS + ChapterModeToUnlock, 0);
        ScoreManager.UpdateCoinBalance(- coinsRequiredToUnlockChapter);
        Singleton<GameManager>.Instance.Worlds.GetItem((int)ChapterModeToUnlock+1).IsUnlocked = true;
        P31Prefs.setBool (RALVENIXGameConstants.KEY_ISCHAPTERUNLOCKED + ChapterModeToUnlock, true);
        RALVENIXGameConstants.gameMode = ChapterModeToUnlock;
    }

    /// <summary>
    /// On Android the back button arrives as Escape; it only closes the rate panel, and only while
    /// that panel is visible.
    /// </summary>
    void Update(){
        if( Input.GetKeyDown(KeyCode.Escape) && rateUsPanel.activeInHierarchy){
            RateUsPopupLater();
        }
    }

    /// <summary>
    /// Turning the main camera object off and back on within one call makes Unity run its OnDisable
    /// and OnEnable handlers again.
    /// </summary>
    void HandleDailyRewardsClaim()
    {
        mainCamera.SetActive(false);
        mainCamera.SetActive(true);
    }

    /// <summary>
    /// Only marks the request and starts the rewarded video; no coins are granted here.
    /// </summary>
    public void WatchVideoToDoubleCoin () {
        Debug.Log ("watch video to double coins");
        RALVENIXGameConstants.isWatchVideoForInterimDoubleCoin = true;
        RALVENIXAdHelper.ShowRewardedVideo ();
    }

    /// <summary>
    /// The Rewards scene is loaded additively, so this scene stays loaded beneath it. When offline,
    /// an alert is shown instead.
    /// </summary>
    public void CollectFreeReward () {
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            RALVENIXGameConstants.rewardsystemClickedFrom = "interim_screen";
            RALVENIXGameConstants.MainMenuState = MENUSTATE.Rewards;
            SceneManager.LoadScene ("Rewards", LoadSceneMode.Additive);
        } else {
            Prime31.EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    /// <summary>
    /// Uses the DoubleCoinAmount set in SetStars_Coins and adds it to the shown total, the coin
    /// balance and CoinsEarned; for example, 150 shown plus 150 becomes 300. Hiding the collect
    /// button stops the same popup from paying twice.
    /// </summary>
    public void GiveDoubleCoins () {
        RALVENIXGameConstants.interimDoubleCoinsEarned = DoubleCoinAmount;
        DoubleCoinCollectButton.SetActive (false);
        DoubleCoinCollectedText.SetActive (true);
        CoinsEarnedAmount = CoinsEarnedAmount + DoubleCoinAmount;
        ScoreManager.UpdateCoinBalance (DoubleCoinAmount);
        RALVENIXGameConstants.CoinsEarned += DoubleCoinAmount;

        RALVENIXFirebaseHelper.LogFireBaseEvent ("rewarded", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString ().ToLower (), false);
        if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy) {
            RALVENIXFirebaseHelper.LogFireBaseEvent ("rewarded", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString ().ToLower (), false);
        } else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme) {
            RALVENIXFirebaseHelper.LogFireBaseEvent ("rewarded", "chapter_played", "extreme", false);
        } else {
            RALVENIXFirebaseHelper.LogFireBaseEvent ("rewarded", "chapter_played", "day", false);
        }
        RALVENIXFirebaseHelper.LogFireBaseEvent ("rewarded", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, false);
        RALVENIXFirebaseHelper.LogFireBaseEvent ("rewarded", "coins", DoubleCoinAmount.ToString (), false);
        RALVENIXFirebaseHelper.LogFireBaseEvent ("rewarded", "source", "interimscreen_doubleit_video", true);
        RALVENIXFirebaseHelper.LogFireBaseEvent ("video_watched_cumulative", "doubleit", "interim_screen", true);
    }
}
