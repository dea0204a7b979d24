/*
 * Shared, game-wide state that every screen reads and writes directly. It has three kinds of
 * member: const preference keys, properties that go to PlayerPrefs on every get and set, so they
 * persist across runs with nothing held in memory, and plain static fields that hold per-run state
 * and reset on each launch. A static constructor follows active-scene changes, and a few getters
 * derive values such as the skill level. Only isCarUnlockPopUpShown keeps an in-memory copy
 * alongside its saved data.
 */
using System;
using System.Globalization;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class RALVENIXGameConstants
{
    // Preference keys; the ones that end in '_' are followed by a car, chapter or difficulty name.
    public const string KEY_COINBALANCE = "CoinBalance";
    /// <summary>
    /// Read by IsCoinsBought through P31Prefs rather than PlayerPrefs.
    /// </summary>
    public const string KEY_COINSBALANCEPURCHASED = "CoinBalancePurchased";
    public const string KEY_BLUEPRINTBALANCE = "BlueprintBalance";
    public const string KEY_KEYSBALANCE = "KeysBalance";
    /// <summary>
    /// Used as a prefix, as in KEY_ISCARUNLOCKED + DefaultCar.
    /// </summary>
    public const string KEY_ISCARUNLOCKED = "CarIsUnlock_";
    // Rewarded videos watched towards a car unlocked by ads, by car name.
    public const string KEY_CARADSWATCHED = "CarAdsWatched_";
    public const string KEY_ISCHAPTERUNLOCKED = "IsChapterUnlocked_";
    public const string KEY_ISDIFFICULTYUNLOCKED = "IsDifficultyUnlocked_";
    public const string KEY_CHAPTERUNLOCKPOPUPSHOWN = "ChapterUnlockPopUpShown_";
    public const string KEY_CHAPTERUNLOCKCOINS = "ChapterUnlockCoins_";

    // Web addresses of the dynamic data, device settings kept in PlayerPrefs under these names: none by default, so the bundled data in Resources is used.
    public static string dynamicDataLink { get { return PlayerPrefs.GetString("dynamicDataLink", null); } set { PlayerPrefs.SetString("dynamicDataLink", value); } }
    public static string AcademyLevelDataURL { get { return PlayerPrefs.GetString("AcademyLevelDataURL", null); } set { PlayerPrefs.SetString("AcademyLevelDataURL", value); } }
    public static string ExtremeLevelDataURL { get { return PlayerPrefs.GetString("ExtremeLevelDataURL", null); } set { PlayerPrefs.SetString("ExtremeLevelDataURL", value); } }
    /// <summary>
    /// Built once, when the class is first used, from the app identifier.
    /// </summary>
    public static string RateUsLink = "market://details?id=" + Application.identifier;
    public static string PNSID = string.Empty;

    // Scenes: the active scene and the one before it, followed as scenes load.
    public static string CurrentScene;
    /// <summary>
    /// Stays empty until the first active-scene change after the static constructor runs.
    /// </summary>
    public static string PreviousScene = string.Empty;
    /// <summary>
    /// MenuBottomToggle compares this each frame with its open tab and opens the named tab when
    /// they differ, so setting it from another screen switches the Menu tab.
    /// </summary>
    public static MENUSTATE MainMenuState = MENUSTATE.Academy_Menu;
    /// <summary>
    /// ShopMenu opens on this tab in its Start.
    /// </summary>
    public static StorePreference _storepreference = StorePreference.CARPACKS;
    public static string LevelSceneToLoad;

    /// <summary>
    /// Runs once, before the first use of any member. CurrentScene is the active scene at that
    /// moment, and changes before then are not seen. The handler runs only when the active scene
    /// changes.
    /// </summary>
    static RALVENIXGameConstants()
    {
        // Falls back to an empty string if the scene name is null.
        CurrentScene = SceneManager.GetActiveScene().name ?? string.Empty;
        SceneManager.activeSceneChanged += (previous, next) =>
        {
            // The old value has to be copied before it is overwritten. Going from the Menu to a
            // level leaves PreviousScene as "Menu" and CurrentScene as the level's name.
            PreviousScene = CurrentScene;
            CurrentScene = next.name;
        };
    }

    // The level being played.
    public static GameMode gameMode = GameMode.Academy;
    /// <summary>
    /// Kept apart from gameMode, which MenuBottomToggle changes whenever a mode tab opens.
    /// </summary>
    public static GameMode gameModePlayed = GameMode.Academy;
    public static ACADEMYDIFFICULTY difficultyPlayed = ACADEMYDIFFICULTY.NOVICE;
    /// <summary>
    /// CurrentLevelNumber below is a read-only alias of this value.
    /// </summary>
    public static int LastPlayedLevelNo = 1;
    public static int CurrentLevelNumber { get { return LastPlayedLevelNo; } }
    /// <summary>
    /// These hold the time at which the class was first used, until code assigns them.
    /// </summary>
    public static DateTime levelStartTime = DateTime.Now;
    public static DateTime level_1TapTime = DateTime.Now;
    public static string levelFromSource = "level_select";
    public static bool isReplay;
    public static string replayComingFrom;
    /// <summary>
    /// True means a win; ShowChapterRewardPopup pays only when this is true.
    /// </summary>
    public static bool Level_win_lose;
    public static bool gameOverByPedestrian;
    public static bool gameOverByTrains;
    public static int currentStarCount;
    public static int noOfRulesNotFollowed;
    public static float percent3_Star = 90f;
    public static float percent2_Star = 60f;
    public static bool isDoubleFine;
    public static int LostLevelCount;
    public static int DynamicRetryCount = 3;
    public static string SelectedInstructorMood = "Happy";

    // Coins, blueprints and keys of the level just played.
    // Doubled inside a double fine zone.
    public static int RoadSignsCoinsPenalty { get { return isDoubleFine ? 20 : 10; } }
    public static int TrafficSignalsCoinsPenalty = 10;
    public static int BlinkersCoinsReward = 10;
    public static int bonusCoinsEarned;
    public static int RoadsignsCoinsEarned;
    public static int BluePrintsEarned;
    public static int rewardedCoinsEarned;
    public static int ExtraEarnings;
    public static int totallevelCoinsDeducted;
    /// <summary>
    /// Reads rewardedCoinsEarned alone; bonus and road-sign coins are not added here.
    /// </summary>
    public static int totallevelCoinsEarned { get { return rewardedCoinsEarned; } }
    /// <summary>
    /// With rewardedCoinsEarned 100 and ExtraEarnings 50, this gives 150.
    /// </summary>
    public static int totallevelCoinsEarnedMultiplied { get { return totallevelCoinsEarned + ExtraEarnings; } }
    public static int totallevelCoinsEarnedAfterAllBonus;
    public static int interimDoubleCoinsEarned;
    public static int rewardSystemCoinsEarned;
    public static int reviveVideoWatched;
    public static float LoadingZoneDuration = 10f;

    public static int GetDoubleCoinAmount(int coins)
    {
        return coins;
    }

    /// <summary>
    /// With 500 purchased coins saved, 300 gives "bought" and 600 gives "earned". An unset key
    /// counts as 0, so any positive amount gives "earned".
    /// </summary>
    public static string IsCoinsBought(int coins)
    {
        return P31Prefs.getInt(KEY_COINSBALANCEPURCHASED, 0) >= coins ? "bought" : "earned";
    }

    // Totals kept across runs (reported as user properties and event parameters).
    public static int CoinsEarned { get { return PlayerPrefs.GetInt("CoinsEarned"); } set { PlayerPrefs.SetInt("CoinsEarned", value); } }
    public static int CoinsSpent { get { return PlayerPrefs.GetInt("CoinsSpent"); } set { PlayerPrefs.SetInt("CoinsSpent", value); } }
    public static int CoinsSpentOnChapter { get { return PlayerPrefs.GetInt("CoinsSpentOnChapter"); } set { PlayerPrefs.SetInt("CoinsSpentOnChapter", value); } }
    public static int CoinsBought { get { return PlayerPrefs.GetInt("CoinsBought"); } set { PlayerPrefs.SetInt("CoinsBought", value); } }
    public static int TotalBlueprintsEarned { get { return PlayerPrefs.GetInt("TotalBlueprintsEarned"); } set { PlayerPrefs.SetInt("TotalBlueprintsEarned", value); } }
    public static int TotalBlueprintsBought { get { return PlayerPrefs.GetInt("TotalBlueprintsBought"); } set { PlayerPrefs.SetInt("TotalBlueprintsBought", value); } }
    public static int TotalKeysBought { get { return PlayerPrefs.GetInt("TotalKeysBought"); } set { PlayerPrefs.SetInt("TotalKeysBought", value); } }
    public static int fb_bought_iap { get { return PlayerPrefs.GetInt("fb_bought_iap"); } set { PlayerPrefs.SetInt("fb_bought_iap", value); } }
    public static int GamePlayCounter { get { return PlayerPrefs.GetInt("GamePlayCounter"); } set { PlayerPrefs.SetInt("GamePlayCounter", value); } }
    /// <summary>
    /// RALVENIXFirebaseInitialize adds one the first time it wakes in a run.
    /// </summary>
    public static int SessionCounter { get { return PlayerPrefs.GetInt("SessionCounter"); } set { PlayerPrefs.SetInt("SessionCounter", value); } }

    // XP: one level for every 1 / XPMultiplier stars.
    public static float XPMultiplier = 0.1f;
    public static float XPBonusMultiplier = 0.5f;
    public static float XPEarned;
    public static int XPLevelBonus;
    public static int previousXPInterimInt;
    public static bool isIntroXPAnimPlayed;
    public static int totalStarCount { get { return PlayerPrefs.GetInt("totalStarCount"); } set { PlayerPrefs.SetInt("totalStarCount", value); } }
    /// <summary>
    /// Reads 1 when nothing has been saved yet.
    /// </summary>
    public static int totalXPCount { get { return PlayerPrefs.GetInt("totalXPCount", 1); } set { PlayerPrefs.SetInt("totalXPCount", value); } }
    public static float previousXP { get { return PlayerPrefs.GetFloat("previousXP"); } set { PlayerPrefs.SetFloat("previousXP", value); } }
    public static float previousXPFloat { get { return PlayerPrefs.GetFloat("previousXPFloat"); } set { PlayerPrefs.SetFloat("previousXPFloat", value); } }

    /// <summary>
    /// Walks the SkillLevel values in the order Enum.GetValues returns them and keeps the last one
    /// whose integer value is below totalXPCount. If none is below, it stays ROOKIE. With the
    /// default totalXPCount of 1, only a member whose value is 0 or less can be chosen.
    /// </summary>
    public static string skillLevel
    {
        get
        {
            SkillLevel level = SkillLevel.ROOKIE;
            foreach (SkillLevel s in Enum.GetValues(typeof(SkillLevel)))
            {
                if ((int)s < totalXPCount)
                {
                    level = s;
                }
            }
            return level.ToString();
        }
    }

    // Cars.
    public static string DefaultCar = "Sedan";
    public static string PreviousSelectedCar;
    public static bool isCacheingFromGarage;
    public static bool stopAutoDownload;
    /// <summary>
    /// Empty when unset. tiltSensitivity builds its key from this, so each car keeps its own
    /// sensitivity.
    /// </summary>
    public static string CurrentCar { get { return PlayerPrefs.GetString("CurrentCar", string.Empty); } set { PlayerPrefs.SetString("CurrentCar", value); } }
    public static string CurrentCarCategory { get { return PlayerPrefs.GetString("CurrentCarCategory", string.Empty); } set { PlayerPrefs.SetString("CurrentCarCategory", value); } }
    public static string GetCarCategoryForGarage { get { return CurrentCarCategory; } }
    public static int CarUnlockPopUpNumber;
    /// <summary>
    /// Saved as 1 or 0; any other stored number reads as false.
    /// </summary>
    public static bool CarUnlockBlip { get { return PlayerPrefs.GetInt("CarUnlockBlip") == 1; } set { PlayerPrefs.SetInt("CarUnlockBlip", value ? 1 : 0); } }

    // Sized for every car the interim screen looks at (its totalCarsInResources).
    const int CarsInResources = 141;
    /// <summary>
    /// Null until the first read of isCarUnlockPopUpShown; afterwards it lives for the run.
    /// </summary>
    static bool[] carUnlockPopUpShown;

    // Flags only ever turn on: the copy held here keeps what the interim screen set in it, and what it saved since is merged in.
    public static bool[] isCarUnlockPopUpShown
    {
        // Reads the saved array on every get. The cache grows to at least 141 entries or to the
        // saved length, and Array.Resize keeps the flags it already held. The cached array itself
        // is returned, so a caller's writes into it last for the run; nothing here saves them.
        get
        {
            bool[] saved = PlayerPrefsX.GetBoolArray("isCarUnlockPopUpShown");
            if (carUnlockPopUpShown == null || carUnlockPopUpShown.Length < saved.Length)
            {
                Array.Resize(ref carUnlockPopUpShown, Math.Max(CarsInResources, saved.Length));
            }
            for (int i = 0; i < saved.Length; i++)
            {
                // A flag already set in memory stays set even while the saved copy still has it
                // off.
                carUnlockPopUpShown[i] |= saved[i];
            }
            return carUnlockPopUpShown;
        }
    }

    /// <summary>
    /// Each get returns a fresh array, padded with zeros to at least 141 entries. Changing an
    /// element does nothing until the array is assigned back, and the setter then saves it whole,
    /// padding included.
    /// </summary>
    public static int[] CarWithinRangePopupShownForCar
    {
        get
        {
            int[] shown = PlayerPrefsX.GetIntArray("CarWithinRangePopupShownForCar");
            Array.Resize(ref shown, Math.Max(CarsInResources, shown.Length));
            return shown;
        }
        set { PlayerPrefsX.SetIntArray("CarWithinRangePopupShownForCar", value); }
    }

    // Controls. Driving side and flip both follow the settings' "drive" preference: 1 left hand, 2 right hand.
    public static float[] sensitivity = { 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f };
    public static bool IsManualTransmission { get { return PlayerPrefs.GetInt("IsManualTransmission") == 1; } set { PlayerPrefs.SetInt("IsManualTransmission", value ? 1 : 0); } }
    /// <summary>
    /// Defaults to on when nothing is saved.
    /// </summary>
    public static bool ABSOn { get { return PlayerPrefs.GetInt("ABSOn", 1) == 1; } set { PlayerPrefs.SetInt("ABSOn", value ? 1 : 0); } }
    /// <summary>
    /// Saved as the enum's integer value and defaults to STEERING.
    /// </summary>
    public static ControlType CurrentControlType { get { return (ControlType)PlayerPrefs.GetInt("CurrentControlType", (int)ControlType.STEERING); } set { PlayerPrefs.SetInt("CurrentControlType", (int)value); } }
    /// <summary>
    /// Saved as a float under "sensitivity" + CurrentCar and truncated when read. A stored 5.9
    /// reads as 5, and an unset value reads as 5.
    /// </summary>
    public static int tiltSensitivity { get { return (int)PlayerPrefs.GetFloat("sensitivity" + CurrentCar, 5f); } set { PlayerPrefs.SetFloat("sensitivity" + CurrentCar, value); } }
    /// <summary>
    /// Any stored value other than 1 reads as RIGHTHAND, and an unset value reads as 2.
    /// </summary>
    public static DrivingType CurrentDrivingType { get { return PlayerPrefs.GetInt("drive", 2) == 1 ? DrivingType.LEFTHAND : DrivingType.RIGHTHAND; } set { PlayerPrefs.SetInt("drive", value == DrivingType.LEFTHAND ? 1 : 2); } }
    /// <summary>
    /// Writes the same "drive" preference, so setting this changes CurrentDrivingType too.
    /// </summary>
    public static bool ControlsFlipped { get { return CurrentDrivingType == DrivingType.LEFTHAND; } set { CurrentDrivingType = value ? DrivingType.LEFTHAND : DrivingType.RIGHTHAND; } }
    public static int SelectedInstructorGroup { get { return PlayerPrefs.GetInt("SelectedInstructorGroup"); } set { PlayerPrefs.SetInt("SelectedInstructorGroup", value); } }

    // Rewards, free gifts and rewarded videos. The isWatchVideo… flag set before a video says which reward it gives.
    public static int RewardInterval = 24;
    public static int[] Rewards = { 500, 500000, 1000, 1500, 10000 };
    public static bool RewardsOpen;
    public static string rewardsystemClickedFrom = "home_screen";
    public static int ShowFreeGiftOnInterim { get { return PlayerPrefs.GetInt("ShowFreeGiftOnInterim"); } set { PlayerPrefs.SetInt("ShowFreeGiftOnInterim", value); } }
    public static bool isWatchVideoForInterimDoubleCoin;
    public static bool isWatchVideoForRewardDoubleCoin;
    public static bool isWatchVideoForRewardScreen;
    public static bool isWatchVideoforFreeDriveUnlock;
    public static bool isWatchVideoForCarUnlock;
    public static int FreeDriveUnlockVideoCount = 3;
    /// <summary>
    /// Until something is saved, this reads FreeDriveUnlockVideoCount, so changing that field moves
    /// only the unsaved default.
    /// </summary>
    public static int FreeDriveUnlockVideoCounter { get { return PlayerPrefs.GetInt("FreeDriveUnlockVideoCounter", FreeDriveUnlockVideoCount); } set { PlayerPrefs.SetInt("FreeDriveUnlockVideoCounter", value); } }

    // Free drive stars.
    public static float starSelfDestructTime = 30f;
    public static float starRespawnTime = 10f;
    public static int freeDriveStartCoins = 10;
    public static int freeDriveEndCoins = 50;
    public static int FreeDriveCoinValue;

    // Interim screen upsells: "IAP:<pack>" entries of the analytics order and the store combo packs, each walked by a saved counter.
    public static string[] GetInterimScreenAnalyticsUpsellOrder = { "IAP:ALL_CARS_CHAPTERS_NOADS", "IAP:NO_ADS", "IAP:COIN_PACK_1" };
    public static string[] IntermScreenStoreUpsellOrder = { "ALL_CARS_CHAPTERS_NOADS", "ALL_CARS_NOADS", "COIN_PACK_1" };
    public static int InterimScreenCarPriceRange = 1000;
    /// <summary>
    /// Both counters persist across runs.
    /// </summary>
    public static int InterimScreenAnalyticsUpsellOrderCounter { get { return PlayerPrefs.GetInt("InterimScreenAnalyticsUpsellOrderCounter"); } set { PlayerPrefs.SetInt("InterimScreenAnalyticsUpsellOrderCounter", value); } }
    public static int InterimScreenStoreComboUpsellCounter { get { return PlayerPrefs.GetInt("InterimScreenStoreComboUpsellCounter"); } set { PlayerPrefs.SetInt("InterimScreenStoreComboUpsellCounter", value); } }

    // Rate us, counted on the first three days of play.
    public static bool RateUsDone { get { return PlayerPrefs.GetInt("RateUsDone") == 1; } set { PlayerPrefs.SetInt("RateUsDone", value ? 1 : 0); } }
    public static int RateUsGameWinCounter { get { return PlayerPrefs.GetInt("RateUsGameWinCounter"); } set { PlayerPrefs.SetInt("RateUsGameWinCounter", value); } }
    public static int RateUs_3_StarCountDay_1 { get { return PlayerPrefs.GetInt("RateUs_3_StarCountDay_1"); } set { PlayerPrefs.SetInt("RateUs_3_StarCountDay_1", value); } }
    public static int RateUs_3_StarCountDay_2 { get { return PlayerPrefs.GetInt("RateUs_3_StarCountDay_2"); } set { PlayerPrefs.SetInt("RateUs_3_StarCountDay_2", value); } }
    public static int RateUs_3_StarCountDay_3 { get { return PlayerPrefs.GetInt("RateUs_3_StarCountDay_3"); } set { PlayerPrefs.SetInt("RateUs_3_StarCountDay_3", value); } }
    public static bool RateUs_3_StarPopupShownDay_1 { get { return PlayerPrefs.GetInt("RateUs_3_StarPopupShownDay_1") == 1; } set { PlayerPrefs.SetInt("RateUs_3_StarPopupShownDay_1", value ? 1 : 0); } }
    public static bool RateUs_3_StarPopupShownDay_2 { get { return PlayerPrefs.GetInt("RateUs_3_StarPopupShownDay_2") == 1; } set { PlayerPrefs.SetInt("RateUs_3_StarPopupShownDay_2", value ? 1 : 0); } }
    public static bool RateUs_3_StarPopupShownDay_3 { get { return PlayerPrefs.GetInt("RateUs_3_StarPopupShownDay_3") == 1; } set { PlayerPrefs.SetInt("RateUs_3_StarPopupShownDay_3", value ? 1 : 0); } }

    // Ads, update popup, yoyo, push and dynamic data.
    public static int IsInGameBannerOn;
    /// <summary>
    /// Bools in this group are stored as 1 or 0.
    /// </summary>
    public static bool G2WGDPRPopupShown { get { return PlayerPrefs.GetInt("G2WGDPRPopupShown") == 1; } set { PlayerPrefs.SetInt("G2WGDPRPopupShown", value ? 1 : 0); } }
    public static float LatestAppVersion { get { return PlayerPrefs.GetFloat("LatestAppVersion"); } set { PlayerPrefs.SetFloat("LatestAppVersion", value); } }
    public static int TimesUpdatePopupShown { get { return PlayerPrefs.GetInt("TimesUpdatePopupShown"); } set { PlayerPrefs.SetInt("TimesUpdatePopupShown", value); } }
    public static int YoyoFrequency { get { return PlayerPrefs.GetInt("YoyoFrequency"); } set { PlayerPrefs.SetInt("YoyoFrequency", value); } }
    public static string Grace_plays_message = string.Empty;
    public static bool isPNSURLOpened;
    public static bool isLevelDynamicDataLoaded;
    /// <summary>
    /// Both versions read 0 until a value is saved.
    /// </summary>
    public static float dynamicVersionAcademy { get { return PlayerPrefs.GetFloat("dynamicVersionAcademy"); } set { PlayerPrefs.SetFloat("dynamicVersionAcademy", value); } }
    public static float dynamicVersionExtreme { get { return PlayerPrefs.GetFloat("dynamicVersionExtreme"); } set { PlayerPrefs.SetFloat("dynamicVersionExtreme", value); } }

    // "1.2" gives 1.2; a version that is not a plain number gives 0.
    public static float ApplicationVersion()
    {
        float version;
        // The invariant culture parses "1.2" the same way on devices whose locale uses a decimal
        // comma. On failure, TryParse leaves version at 0.
        float.TryParse(Application.version, NumberStyles.Float, CultureInfo.InvariantCulture, out version);
        return version;
    }
}
