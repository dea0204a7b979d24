// Stand-in for Prime31's Google Play games services plug-in (PlayGameServices, GPGManager): sign-in succeeds at once;
// achievements and leaderboards are recorded and printed to standard output as `[gpgs] …`.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public static class PlayGameServices
    {
        static bool signedIn;
        public static readonly List<string> UnlockedAchievements = new List<string>();
        public static readonly List<string> Shown = new List<string>();

        public static void authenticate()
        {
            signedIn = true;
            Console.WriteLine("[gpgs] signed in");
            // Handlers always get the fixed id "player", and nothing here raises
            // authenticationFailedEvent; the real plug-in signs in asynchronously and raises that
            // event when sign-in fails.
            GPGManager.RaiseAuthenticationSucceeded("player");
        }
        public static bool isSignedIn() { return signedIn; }
        public static void signOut()
        {
            signedIn = false;
            Console.WriteLine("[gpgs] signed out");
        }
        public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
        {
            if (!signedIn) { Console.WriteLine("[gpgs] achievement " + achievementId + " not unlocked: not signed in"); return; }
            if (!UnlockedAchievements.Contains(achievementId)) UnlockedAchievements.Add(achievementId);
            Console.WriteLine("[gpgs] achievement unlocked: " + achievementId);
        }
        public static void showAchievements() { Record("achievements"); }
        public static void showLeaderboard(string leaderboardId) { Record("leaderboard " + leaderboardId); }
        static void Record(string what)
        {
            Shown.Add(what);
            Console.WriteLine("[gpgs] showing " + what + (signedIn ? "" : " (not signed in)"));
        }
    }

    public static class GPGManager
    {
        public static event Action<string> authenticationSucceededEvent;
        public static event Action<string> authenticationFailedEvent;
        internal static void RaiseAuthenticationSucceeded(string playerId) { authenticationSucceededEvent?.Invoke(playerId); }
    }
}
