/*
 * Xunit tests that drive the game through the Play harness with scripted commands ("tap", "hold",
 * "wait", "show") and check the text dump of the screen, the ScoreManager balances and which
 * scenes are loaded. Reward timing reads a world clock: AtMenu writes a JSON file holding a chosen
 * local time and points the RewardsBuilder.WorldClockSetting preference at it as a file URI. A
 * test can therefore stop a run and start another on the same data directory with a later clock.
 * Other tests listen on Application.logMessageReceived for "Application.OpenURL" lines, run a
 * loopback HttpListener to capture the token registration request, or read the counters exposed by
 * the Prime31 and IronSource types.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using GameFramework.GameStructure;
using Host.Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class RewardsTests
    {
        // A run at the Menu (online) whose reward clock is a world-clock file showing 1 June 2025 + day, hour:minute.
        static Play AtMenu(string dataDir, int day, int hour, int minute)
        {
            // Online, because an offline run answers the Rewards button with the no-internet popup
            // instead (see the offline test).
            var play = new Play(dataDir, online: true);
            // The clock file lives in the run's own DataDir, so when dataDir is null it goes into
            // whatever directory Play chose, and a later call given play.DataDir overwrites the
            // same file.
            string clock = Path.Combine(play.DataDir, "clock.json");
            // The day is added to the first of the month, so day 0 is the first day and day 1 the
            // second. A value past the month's end makes the DateTime constructor throw. The zzz
            // part appends the local UTC offset, giving e.g. "...T10:07+02:00".
            string time = new DateTime(2025, 6, 1 + day, hour, minute, 0, DateTimeKind.Local).ToString("yyyy-MM-dd'T'HH:mmzzz", CultureInfo.InvariantCulture);
            File.WriteAllText(clock, "{\"currentDateTime\": \"" + time + "\"}");
            PlayerPrefs.SetString(RewardsBuilder.WorldClockSetting, new Uri(clock).AbsoluteUri);
            // Set before LoadScene so the Menu sees the academy state when it starts.
            RALVENIXGameConstants.MainMenuState = MENUSTATE.Academy_Menu;
            SceneManager.LoadScene("Menu");
            // One second lets the Menu start and read the clock before the caller taps anything.
            play.Do("wait 1");
            return play;
        }

        /// <summary>
        /// Alpha of the CanvasGroup above the menu's bottom toggle: the tests expect 0 while
        /// Rewards is open and 1 once it closes.
        /// </summary>
        static float BarAlpha { get { return MenuBottomToggle.instance.GetComponentInParent<CanvasGroup>().alpha; } }

        [Fact]
        public void OfflineTheRewardsSayThereIsNoInternetAndOkGoesBackToTheMenu()
        {
            // Play with no arguments runs offline on a fresh data directory.
            var play = new Play();
            RALVENIXGameConstants.MainMenuState = MENUSTATE.Academy_Menu;
            SceneManager.LoadScene("Menu");
            play.Do("wait 1", "tap Rewards");
            Assert.Contains("NoInternetPopup/Dialog/Title: text \"NO INTERNET CONNECTION\"", play.Do("show"));
            play.Do("tap OkButton");
            // OK only dismisses the popup; the Rewards scene is never loaded.
            Assert.False(SceneManager.GetSceneByName("Rewards").isLoaded);
        }

        [Fact]
        public void TheGiftButtonOpensABoxWhoseCoinsTheVideoDoublesOnceThenTheVideoUnlocksTheNextGiftEarly()
        {
            // Day 0 at 10:05, inside the first half hour of hour 10.
            var play = AtMenu(null, 0, 10, 5);
            play.Do("tap RewardButton");
            // The menu's bottom bar is hidden for as long as Rewards is open.
            Assert.Equal(0f, BarAlpha);
            // From the gift button ("end_screen") the coins are scaled by the level's gift multiplier (1.5 for level 1).
            int coins = (int)(GameObject.Find("Box1").GetComponent<RewardBox>().coins * 1.5f);
            play.Do("tap Box1");
            Assert.Equal(coins, ScoreManager.GetCoinBalance());
            play.Do("tap DoubleItButton");
            // Doubling credits the same amount again, and the button then leaves the screen, so it
            // works only once.
            Assert.Equal(2 * coins, ScoreManager.GetCoinBalance());
            Assert.DoesNotContain("DoubleItButton", play.Do("show"));

            play.Do("tap CollectButton");
            var screen = play.Do("show");
            // After collecting, the box stays visible but is locked behind a countdown.
            Assert.Contains("Boxes/Box1: button (not interactable)", screen);
            Assert.Contains("TimeRemaining/Timer: text", screen);
            play.Do("tap UnlockNowButton");
            screen = play.Do("show");
            // Carriage returns are stripped so the "\n" right after "button" matches on either
            // line ending; that newline also rules out a trailing "(not interactable)".
            Assert.Contains("Boxes/Box1: button\n", screen.Replace("\r", ""));
            Assert.DoesNotContain("UnlockNowButton", screen);

            play.Do("tap CloseButton");
            Assert.False(SceneManager.GetSceneByName("Rewards").isLoaded);
            // Closing unloads Rewards and brings the bottom bar back to full alpha.
            Assert.Equal(1f, BarAlpha);
        }

        [Fact]
        public void AClaimedGiftIsReadyAgainOnlyOnceTheIntervalHasPassedOnTheWorldClock()
        {
            var play = AtMenu(null, 0, 10, 5);
            Assert.Contains("FreeGiftPanel/ClaimButton: button", play.Do("show"));
            // Claim, open a box, then close twice: once for the box and once for Rewards.
            play.Do("tap ClaimButton", "tap Box2", "tap CloseButton", "tap CloseButton");
            Assert.Contains("FreeGiftPanel/CollectedText", play.Do("show"));

            // Claimed on day 0 at 10:05. The next day at 10:04 is 23h59m later and not yet ready;
            // at 10:07 it is 24h02m later and ready. The gift interval therefore falls in that
            // three-minute span.
            foreach (var (minute, ready) in new[] { (4, false), (7, true) })
            {
                // The old run's session is stopped before a new Play opens the same DataDir, so
                // the new run reads what the first one saved.
                play.Session.Stop();
                play = AtMenu(play.DataDir, 1, 10, minute);
                var screen = play.Do("show");
                Assert.Equal(ready, screen.Contains("FreeGiftPanel/ClaimButton: button"));
                // A timer starting "00:0" is a countdown with under ten minutes left, and it is
                // shown only while the gift isn't ready.
                Assert.Equal(!ready, screen.Contains("RewardButton/Timer: text \"00:0"));
            }
        }

        [Fact]
        public void ABlueprintInALevelPaysOnceAndItsEventPaysWhileItRuns()
        {
            var play = AtMenu(null, 0, 10, 5);
            var gm = GameManager.Instance;
            // World 1 and level 1 are selected before the level scene loads, as the level select
            // would do.
            gm.Worlds.Selected = gm.Worlds.GetItem(1);
            gm.Levels.Selected = gm.Levels.GetItem(1);
            SceneManager.LoadScene("Academy_Level_1");
            // Four seconds for the intro, then three seconds of driving carry the car over the
            // blueprint.
            play.Do("wait 4", "hold Accelerator", "wait 3");
            Assert.Equal(1, ScoreManager.GetBluePrintsBalance());
            // The 100 coins match the hour-10 event described below, which runs at 10:05.
            Assert.Equal(100, ScoreManager.GetCoinBalance());
            Assert.Null(GameObject.Find("Blueprint"));

            SceneManager.LoadScene("Academy_Level_1");
            play.Do("wait 1");
            // After a reload the blueprint is not there again, so it pays only once.
            Assert.Null(GameObject.Find("Blueprint"));
        }

        // Hour 10 runs event 2 (one blueprint, 100 coins) for 30 minutes; hour 11 event 3 (two blueprints, one key);
        // hour 12 event 1 (road signs).
        [Theory]
        [InlineData(10, 5, 100, 0)]
        [InlineData(10, 35, 0, 0)]
        [InlineData(11, 50, 0, 1)]
        [InlineData(12, 5, 0, 0)]
        public void HourlyEventsPayTheirRewardOnceAndOnlyWhileTheyRun(int hour, int minute, int coins, int keys)
        {
            // The rows run: 10:05 inside event 2's 30 minutes, paying coins; 10:35 after it,
            // paying nothing; 11:50 in event 3, paying a key; 12:05 in event 1, which pays nothing
            // for blueprints.
            AtMenu(null, 0, hour, minute);
            Assert.Equal(3, GameEventsManager.instance.eventsData.hourlyEventData.Count);
            // Three registrations are made, yet the expected balances are a single payout, so
            // repeats pay nothing.
            for (int i = 0; i < 3; i++) GameEventsManager.instance.RegisterHourlyEvent(GameEventType.Blueprints, 1);
            Assert.Equal(coins, ScoreManager.GetCoinBalance());
            Assert.Equal(keys, ScoreManager.GetKeysBalance());
        }

        [Fact]
        public void APushedLinkOpensOnceAndTheTokenIsRegisteredOnlyWithALoopbackServerSet()
        {
            using var server = new HttpListener();
            // Random.Next excludes its upper bound, so the port is between 20000 and 39999.
            int port = new System.Random().Next(20000, 40000);
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            // Accepts only the first request, closes its response so the client isn't left
            // waiting, and returns its raw path and query.
            var served = Task.Run(async () => { var c = await server.GetContextAsync(); c.Response.Close(); return c.Request.RawUrl; });
            var dir = Directory.CreateTempSubdirectory().FullName;
            // The registration host is seeded in playerprefs.json before Play starts, so the
            // request is made during startup.
            File.WriteAllText(Path.Combine(dir, "playerprefs.json"), "{\"PNSRegistrationHost\": \"127.0.0.1:" + port + "/android_devices/add\"}");
            string opened = null;
            Application.LogCallback log = (text, stack, type) => { if (text.StartsWith("Application.OpenURL")) opened = text; };
            Application.logMessageReceived += log;
            var play = new Play(dir);
            // Up to five seconds for the startup request to arrive.
            Assert.True(served.Wait(5000));
            // app_version=1 here is also why 1.1 counts as a newer version in the achievements
            // test.
            Assert.Equal("/android_devices/add?token=" + Firebase.Messaging.FirebaseMessaging.StandInToken + "&environment=production&app_version=1&app_id=", served.Result);

            // The flag is cleared so the first pushed link is allowed to open.
            RALVENIXGameConstants.isPNSURLOpened = false;
            play.Do("push open_url=https://example.com/a");
            play.Do("push open_url=https://example.com/b");
            Application.logMessageReceived -= log;
            // Each OpenURL log line overwrites opened, so still seeing the first URL means the
            // second push opened nothing.
            Assert.Equal("Application.OpenURL https://example.com/a", opened);
        }

        [Fact]
        public void AchievementsSignInFirstThenShowAndTheUpdatePopupOpensTheStoreForANewerVersion()
        {
            var play = AtMenu(null, 0, 10, 5);
            // Signed out with no record of shown screens, so the tap has to sign in before it
            // shows anything.
            Prime31.PlayGameServices.signOut();
            Prime31.PlayGameServices.Shown.Clear();
            play.Do("tap SettingsButton", "tap Achievements");
            Assert.True(Prime31.PlayGameServices.isSignedIn());
            Assert.Equal(new[] { "achievements" }, Prime31.PlayGameServices.Shown);
            ScoreManager.SetBluePrintsBalance(19);
            // Going from 19 to 20 blueprints unlocks the achievement.
            ScoreManager.UpdateBluePrintBalance(1);
            Assert.Contains("YOUR_ACHIEVEMENT_ID", Prime31.PlayGameServices.UnlockedAchievements);

            // Above the running app version of 1, so the update popup offers the store.
            RALVENIXGameConstants.LatestAppVersion = 1.1f;
            string opened = null;
            Application.LogCallback log = (text, stack, type) => { if (text.StartsWith("Application.OpenURL")) opened = text; };
            Application.logMessageReceived += log;
            SceneManager.LoadScene("ChapterSelect");
            // A tenth of a second is enough for the popup to appear before Yes is tapped.
            play.Do("wait 0.1", "tap UpdatePopUp/Dialog/YesButton");
            Application.logMessageReceived -= log;
            Assert.StartsWith("Application.OpenURL https://play.google.com/store/apps/details", opened);
        }

        [Fact]
        public void TheBannerShowsOnTheMenuHidesUnderTheRewardsAndInterstitialsWaitTheirTimerBothNeverAfterNoAds()
        {
            var play = AtMenu(null, 0, 10, 5);
            // At the Menu the banner is up; opening Rewards hides it.
            Assert.True(IronSource.Agent.isBannerShown);
            play.Do("tap Rewards");
            Assert.False(IronSource.Agent.isBannerShown);
            int shown = IronSource.Agent.interstitialsShown;
            // Sets the interstitial timer to the given seconds, runs the check, and returns how
            // many interstitials were shown since the count taken above.
            Func<float, int> interstitialAfter = seconds =>
            {
                RALVENIXAdHelper.interstitialTimer = seconds;
                RALVENIXAdHelper.instance.CheckForInterstitial();
                return IronSource.Agent.interstitialsShown - shown;
            };
            Assert.Equal(0, interstitialAfter(59));
            // 59 seconds shows none and 60 shows one, so 60 is the threshold.
            Assert.Equal(1, interstitialAfter(60));
            Prime31.P31Prefs.setBool(IAP_StorePacks.NO_ADS + "Purchased", true);
            // Once the no-ads pack is marked purchased, another 60 seconds adds no interstitial:
            // the total stays 1.
            Assert.Equal(1, interstitialAfter(60));

            SceneManager.LoadScene("Menu");
            play.Do("wait 0.1");
            // With no-ads bought, the banner stays hidden even on the Menu.
            Assert.False(IronSource.Agent.isBannerShown);
        }
    }
}
