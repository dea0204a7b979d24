/*
 * A single ad helper is kept across scenes, and it shows IronSource ads. An interstitial shows
 * only when no pack with no-ads has been bought and enough unscaled time has passed since the last
 * full-screen ad. Rewarded videos also reset that shared static timer. When a video ends, its
 * reward goes to the screen whose RALVENIXGameConstants flag is set. The flags are checked in a
 * fixed order, so if several are set only the first one is cleared and paid.
 */
using Prime31;
using UnityEngine;

public class RALVENIXAdHelper : MonoBehaviour
{
    public static RALVENIXAdHelper instance;

    // Seconds since the last full-screen ad; an interstitial waits until it reaches interstitialFrequency.
    public static float interstitialTimer;
    public float interstitialFrequency = 60f;

    void Awake()
    {
        // A duplicate from a reloaded scene is destroyed, so the static timer is not advanced
        // twice each frame.
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        // Unscaled time keeps counting while the game is paused with a time scale of 0.
        interstitialTimer += Time.unscaledDeltaTime;
    }

    public void CheckForInterstitial()
    {
        if (IsNoAdsPurchased() || interstitialTimer < interstitialFrequency)
        {
            return;
        }
        // With a frequency of 60, a call at 75 s shows the ad, and the next call waits another
        // full 60 s.
        interstitialTimer = 0;
        IronSource.Agent.showInterstitial();
    }

    // Once the player is past the GDPR popup, the ad network is told whether ads may be personalised.
    public void CheckPermission()
    {
        IronSource.Agent.setConsent(MoPubAndroid.CurrentConsentStatus == MoPubAndroid.ConsentStatus.CONSENTED);
    }

    // Where the player is cannot be looked up, so the GDPR rules are applied everywhere.
    public static bool IsGDPRApplicable()
    {
        return true;
    }

    public static void ToggleBanner(bool show)
    {
        if (show && !IsNoAdsPurchased())
        {
            IronSource.Agent.displayBanner();
        }
        else
        {
            IronSource.Agent.hideBanner();
        }
    }

    // The caller sets one of the isWatchVideo… flags first; the reward goes back to that screen when the video ends.
    public static void ShowRewardedVideo()
    {
        if (!IronSource.Agent.isRewardedVideoAvailable())
        {
            return;
        }
        // Removing the handler before adding it keeps exactly one subscription, so repeated calls
        // cannot pay the reward twice.
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewarded;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewarded;
        IronSource.Agent.showRewardedVideo();
    }

    static void RewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        // The handler removes itself, so each ShowRewardedVideo pays at most one reward.
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewarded;
        // A finished rewarded video counts as a full-screen ad for the interstitial interval.
        interstitialTimer = 0;
        if (RALVENIXGameConstants.isWatchVideoForInterimDoubleCoin)
        {
            RALVENIXGameConstants.isWatchVideoForInterimDoubleCoin = false;
            FindObjectOfType<InterimScreen>()?.GiveDoubleCoins();
        }
        else if (RALVENIXGameConstants.isWatchVideoForRewardDoubleCoin)
        {
            RALVENIXGameConstants.isWatchVideoForRewardDoubleCoin = false;
            FindObjectOfType<RewardInterface>()?.GiveDoubleCoins();
        }
        else if (RALVENIXGameConstants.isWatchVideoForRewardScreen)
        {
            RALVENIXGameConstants.isWatchVideoForRewardScreen = false;
            // RewardSystem.isRewardAvailablebyVideo on, RewardInterface.isRewardsUnlockablebyVideo used up.
            P31Prefs.setBool("isRewardAvailablebyVideo", true);
            P31Prefs.setBool("isRewardsUnlockablebyVideo", false);
            PlayerPrefs.Save();
            FindObjectOfType<RewardInterface>()?.ShowRewardScreen(true);
        }
        else if (RALVENIXGameConstants.isWatchVideoforFreeDriveUnlock)
        {
            RALVENIXGameConstants.isWatchVideoforFreeDriveUnlock = false;
            FindObjectOfType<ShowUnlockChapterPopUp>()?.PopUpCloseAfterWatchAd();
        }
        else if (RALVENIXGameConstants.isWatchVideoForCarUnlock)
        {
            RALVENIXGameConstants.isWatchVideoForCarUnlock = false;
            FindObjectOfType<BaseGarage>()?.CarVideoWatched();
        }
    }

    static bool IsNoAdsPurchased()
    {
        // Any of the three packs that include no-ads turns off both interstitials and banners.
        return P31Prefs.getBool(IAP_StorePacks.NO_ADS + "Purchased")
            || P31Prefs.getBool(IAP_StorePacks.ALL_CARS_NOADS + "Purchased")
            || P31Prefs.getBool(IAP_StorePacks.ALL_CARS_CHAPTERS_NOADS + "Purchased");
    }
}
