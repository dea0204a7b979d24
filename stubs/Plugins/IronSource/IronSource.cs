// Stand-in for the IronSource ads SDK: a rewarded video is always available and, when shown, is watched to the end at
// once, so its reward event fires; banners and interstitials are recorded and each change prints an `[ad] …` line to
// standard output.
using System;

public class IronSource
{
    static IronSource agent;

    public static IronSource Agent { get { return agent ?? (agent = new IronSource()); } }

    public bool isBannerShown { get; private set; }
    public int interstitialsShown { get; private set; }
    public bool consent { get; private set; }

    public bool isRewardedVideoAvailable() { return true; }

    public void showRewardedVideo()
    {
        Console.WriteLine("[ad] rewarded video watched");
        IronSourceEvents.RaiseRewardedVideoAdRewarded(new IronSourcePlacement());
    }

    public void showInterstitial()
    {
        interstitialsShown++;
        Console.WriteLine("[ad] interstitial shown");
    }

    public void displayBanner()
    {
        if (isBannerShown) return;
        isBannerShown = true;
        Console.WriteLine("[ad] banner shown");
    }

    public void hideBanner()
    {
        if (!isBannerShown) return;
        isBannerShown = false;
        Console.WriteLine("[ad] banner hidden");
    }

    public void setConsent(bool consent) { this.consent = consent; }
}

public static class IronSourceEvents
{
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    internal static void RaiseRewardedVideoAdRewarded(IronSourcePlacement placement) { onRewardedVideoAdRewardedEvent?.Invoke(placement); }
}

public class IronSourcePlacement
{
}
