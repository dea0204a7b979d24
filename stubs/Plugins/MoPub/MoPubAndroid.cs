// Stand-in for the MoPub SDK's Android consent (GDPR) calls: the consent dialog is printed as `[mopub] …` and stays open
// until the host's `alert Agree` or `alert Disagree` answers it; the status is UNKNOWN until then.
using System;

public static class MoPubAndroid
{
    public enum ConsentStatus { UNKNOWN, CONSENTED, DENIED }

    public static ConsentStatus CurrentConsentStatus { get; private set; }
    public static bool IsConsentDialogOpen { get; private set; }

    public static void ShowConsentDialog()
    {
        IsConsentDialogOpen = true;
        Console.WriteLine("[mopub] consent dialog: may ads be personalised? [Agree] [Disagree]");
    }

    public static string AnswerConsentDialog(string button)
    {
        if (button != "Agree" && button != "Disagree") return "the consent dialog has no button \"" + button + "\" (it has: Agree, Disagree)";
        IsConsentDialogOpen = false;
        CurrentConsentStatus = button == "Agree" ? ConsentStatus.CONSENTED : ConsentStatus.DENIED;
        return "answered the consent dialog: " + button;
    }
}
