/*
 * Covers the win screen (InterimScreen) and the result screen (GameOver). Lost and Won put the
 * static game state, the selected world and level, and for a win the stars, XP and coins, into the
 * shape a finished level leaves, then load the screen. Passing the same Play chains several
 * results in one run, so counters such as LostLevelCount, GamePlayCounter and totalStarCount carry
 * over between calls. Tests then read the printed screen and tap its buttons, checking coins, XP
 * level, upsells, gifts, rating, loss messages, skip offers, key rewards and the banner.
 */
using System;
using System.IO;
using GameFramework.GameStructure;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ResultScreenTests
    {
        // Academy level N chosen (as LevelDataManager does) and lost as GamePlayManager leaves it, then its GameOver.
        static Play Lost(Play play = null, int level = 1, GameMode mode = GameMode.Academy, bool pedestrian = false, bool trains = false)
        {
            // Only a new run resets LostLevelCount. A passed run keeps it, so repeated calls add
            // up losses.
            if (play == null) { play = new Play(); RALVENIXGameConstants.LostLevelCount = 0; }
            var gm = GameManager.Instance;
            // World items start at 1 and modes at 0, hence mode + 1. The level item is the mode's
            // first level number plus level - 1, so Academy level 1 selects world 1 and item
            // WorldLevelNumbers[0].Min.
            gm.Worlds.Selected = gm.Worlds.GetItem((int)mode + 1);
            gm.Levels.Selected = gm.Levels.GetItem(gm.WorldLevelNumbers[(int)mode].Min + level - 1);
            RALVENIXGameConstants.gameMode = RALVENIXGameConstants.gameModePlayed = mode;
            RALVENIXGameConstants.LastPlayedLevelNo = level;
            // Each loss counts as one more play, which the banner test relies on.
            RALVENIXGameConstants.GamePlayCounter++;
            RALVENIXGameConstants.gameOverByPedestrian = pedestrian;
            RALVENIXGameConstants.gameOverByTrains = trains;
            RALVENIXGameConstants.Level_win_lose = false;
            SceneManager.LoadScene("GameOver");
            play.Do("wait 0.1");
            return play;
        }

        // Academy level 1 won with N stars as GamePlayManager leaves it (stars, XP, the coins for the stars, no multiplier bonus
        // on level 1, the level complete, its manager keeping the balance it started with), then the InterimScreen.
        static Play Won(Play play = null, int stars = 3, int starsBefore = 0)
        {
            play = play ?? new Play();
            RALVENIXGameConstants.totalStarCount = starsBefore;
            var gm = GameManager.Instance;
            gm.Worlds.Selected = gm.Worlds.GetItem(1);
            gm.Levels.Selected = gm.Levels.GetItem(1);
            RALVENIXGameConstants.gameMode = RALVENIXGameConstants.gameModePlayed = GameMode.Academy;
            RALVENIXGameConstants.LastPlayedLevelNo = 1;
            var level = new GameObject("Game Manager");
            // The object is inactive, so adding GamePlayManager does not run its Awake.
            level.SetActive(false);
            GamePlayManager.gameManager = level.AddComponent<GamePlayManager>();
            // The balance is taken before the reward is paid, so the screen can count up from it.
            GamePlayManager.gameManager.oldCoinsBalance = ScoreManager.GetCoinBalance();
            RALVENIXGameConstants.Level_win_lose = true;
            RALVENIXGameConstants.currentStarCount = stars;
            RALVENIXGameConstants.XPEarned = stars * RALVENIXGameConstants.XPMultiplier;
            RALVENIXGameConstants.totalStarCount += stars;
            // Coins for N stars come from entry 0 of the Academy_star_N table (150 for three
            // stars, as the screen expects) and are added to the balance at once.
            RALVENIXGameConstants.rewardedCoinsEarned = PlayerPrefsX.GetIntArray("Academy_star_" + stars)[0];
            ScoreManager.UpdateCoinBalance(RALVENIXGameConstants.rewardedCoinsEarned);
            RALVENIXGameConstants.ExtraEarnings = 0;
            // Marks the selected level complete before the screen opens.
            GameFramework.GameStructure.Game.GameHelper.ProcessCurrentLevelComplete();
            SceneManager.LoadScene("InterimScreen");
            play.Do("wait 0.1");
            return play;
        }

        [Fact]
        public void AWinShowsTheCoinsAndXpDoublesTheCoinsWithTheVideoAndGoesOnToTheNextLevel()
        {
            var play = Won();
            var screen = play.Do("show");
            Assert.Contains("InterimCanvas/Caption: text \"WELL DONE!\"", screen);
            // Level 1 gets no multiplier bonus, so CoinsEarned equals the 150 star coins.
            Assert.Contains("InterimCanvas/Coins/CoinsEarned: text \"150\"", screen);
            Assert.Contains("InterimCanvas/XP/XPLevel: text \"1\"", screen);
            Assert.DoesNotContain("XPPanel", screen);

            // The video doubles the earned coins: 150 becomes 300, and the balance, which started
            // at 0, ends at 300.
            screen = play.Do("tap WatchVideo", "wait 3", "show");
            Assert.Contains("Coins/CoinsEarned: text \"300\"", screen);
            Assert.Contains("Coins/Balance: text \"300\"", screen);
            Assert.Contains("DoubleCoinPopUp/Collected: text \"COINS DOUBLED!\"", screen);
            Assert.Equal(300, ScoreManager.GetCoinBalance());

            // Continue moves on to GameOver, where 3 stars show the XP bar at 0.3.
            screen = play.Do("tap Continue", "wait 3", "show");
            Assert.Contains("GameOver/WinPanel/Stars: text \"3 STARS\"", screen);
            Assert.Contains("GameOver/XP/XPFillSlider: slider 0.3 of 0..1", screen);
            Assert.DoesNotContain("LosePanel", screen);
            play.Do("tap Next");
            Assert.Equal("Academy_Level_2", RALVENIXGameConstants.LevelSceneToLoad);
        }

        // XP is stars x 0.1; a whole level more than the one saved shows the level-up panel, whose OK (after the bar) pays
        // half the level's coins, rounded down to tens.
        [Fact]
        public void LevellingUpShowsThePanelWhoseOkPaysTheBonus()
        {
            // 9 earlier stars plus 3 reach XP level 2, a whole level above the saved one. The
            // bonus is half of 150, which is 75, rounded down to tens to give 70.
            var play = Won(stars: 3, starsBefore: 9);
            var screen = play.Do("show");
            Assert.Contains("InterimCanvas/XPPanel/BonusCoins: text \"70\"", screen);
            Assert.Contains("InterimCanvas/XP/XPLevel: text \"2\"", screen);
            // OK is refused while the bar runs. After the wait the taps pay the bonus, so the
            // balance becomes 150 + 70.
            Assert.Contains("refused", play.Do("tap OkButton"));
            play.Do("wait 3", "tap OkButton", "tap OkButton", "wait 1.1");
            Assert.Equal(150 + 70, ScoreManager.GetCoinBalance());
            Assert.DoesNotContain("XPPanel", play.Do("show"));

            // One more star on top of the new total makes no new whole level, so no panel appears.
            Won(play, stars: 1, starsBefore: RALVENIXGameConstants.totalStarCount);
            Assert.DoesNotContain("XPPanel", play.Do("show"));
        }

        // The left-hand upsell follows the order kept in RALVENIXGameConstants, one entry a win; an owned pack gives way to the next.
        [Fact]
        public void TheUpsellPopupsTakeTurnsAndSkipAnOwnedPack()
        {
            var play = Won();
            // With nothing owned, the first upsell is the all-cars pack. Once NO_ADS is owned, the
            // next win skips it for COIN_PACK_1, and the third shows the all-cars pack again.
            Assert.Contains("UpsellPopups/ALL_CARS_CHAPTERS_NOADS/BuyButton", play.Do("show"));
            G2WIAPHelper.instance.GetIAPPack(IAP_StorePacks.NO_ADS).IsPurchased = true;
            var screen = Won(play).Do("show");
            Assert.Contains("UpsellPopups/COIN_PACK_1/Description: text \"1,000 COINS\"", screen);
            Assert.DoesNotContain("UpsellPopups/NO_ADS", screen);
            Assert.Contains("UpsellPopups/ALL_CARS_CHAPTERS_NOADS/BuyButton", Won(play).Do("show"));
        }

        // An order whose packs are all owned shows no upsell: it is walked once more from its start, then the screen goes on.
        [Fact]
        public void AnUpsellOrderOfOwnedPacksShowsNone()
        {
            // The order is a static setting; it is saved here and restored in finally, so later
            // tests see the usual order.
            var order = RALVENIXGameConstants.GetInterimScreenAnalyticsUpsellOrder;
            RALVENIXGameConstants.GetInterimScreenAnalyticsUpsellOrder = new[] { "IAP:ALL_CARS_CHAPTERS_NOADS", "IAP:NO_ADS" };
            try
            {
                var play = new Play();
                // Both packs in the two-entry order are owned, so the screen goes on to Continue
                // and shows no BuyButton.
                G2WIAPHelper.instance.GetIAPPack(IAP_StorePacks.ALL_CARS_CHAPTERS_NOADS).IsPurchased = true;
                G2WIAPHelper.instance.GetIAPPack(IAP_StorePacks.NO_ADS).IsPurchased = true;
                var screen = Won(play).Do("show");
                Assert.Contains("InterimCanvas/Buttons/Continue", screen);
                Assert.DoesNotContain("BuyButton", screen);
            }
            finally
            {
                RALVENIXGameConstants.GetInterimScreenAnalyticsUpsellOrder = order;
            }
        }

        // In free-gift mode the gift and the double-coins offer take turns, the gift when one is due.
        [Fact]
        public void TheFreeGiftTakesTurnsWithTheDoubleCoins()
        {
            var play = new Play(online: true);
            // Free-gift mode is set and the reward system added before the wins. The first win
            // offers double coins and the second the gift.
            RALVENIXGameConstants.ShowFreeGiftOnInterim = (int)ShowFreeGiftOnInterim.FreeGift;
            Host.Scenes.RewardsBuilder.AddRewardSystem();
            Assert.Contains("DoubleCoinPopUp/WatchVideo", Won(play).Do("show"));
            var screen = Won(play).Do("show");
            Assert.Contains("FreeGiftPopup/Collect", screen);
            Assert.DoesNotContain("DoubleCoinPopUp", screen);
            // Collecting records where the reward system was opened from and loads the Rewards
            // scene.
            play.Do("tap Collect", "wait 0.5");
            Assert.Equal("interim_screen", RALVENIXGameConstants.rewardsystemClickedFrom);
            Assert.True(SceneManager.GetSceneByName("Rewards").isLoaded);
        }

        // The screen's balance counts up from the level's start; the fifth win with five 3-star wins that day asks for a
        // rating, and rating marks it done; the garage opens after the first second.
        [Fact]
        public void TheBalanceCountsUpAndRateUsAndTheGarageDoWhatTheirCodeSays()
        {
            var play = new Play(online: true);
            ScoreManager.SetCoinBalance(1000);
            // With the counter at 4 and five 3-star wins that day, this win is the fifth, so the
            // rate panel shows.
            RALVENIXGameConstants.RateUsGameWinCounter = 4;
            RALVENIXGameConstants.RateUs_3_StarCountDay_1 = 5;
            var screen = Won(play).Do("show");
            // Right after opening, the balance text starts at the 1000 the level began with. After
            // 3.5 seconds it reaches 1150, which is 1000 + 150.
            Assert.Contains("InterimCanvas/Coins/Balance: text \"10", screen);
            Assert.Contains("InterimCanvas/RateUsPanel/RateNow: button", screen);
            Assert.DoesNotContain("Rate us Button", screen);
            Assert.Contains("Coins/Balance: text \"1150\"", play.Do("wait 3.5", "show"));

            play.Do("tap RateNow");
            Assert.True(RALVENIXGameConstants.RateUsDone);
            Assert.DoesNotContain("RateUsPanel", play.Do("show"));
            play.Do("tap Garage", "wait 0.1");
            Assert.Equal("Garage", SceneManager.GetActiveScene().name);
        }

        [Theory]
        [InlineData(GameMode.Academy, false, false, "LEVEL FAILED! YOUR CAR IS DAMAGED OR YOUR TIME IS UP.")]
        [InlineData(GameMode.Academy, true, false, "OUCH! YOU HIT A PEDESTRIAN.")]
        [InlineData(GameMode.Extreme, false, true, "OOPS! YOU MET WITH AN ACCIDENT.")]
        [InlineData(GameMode.Open_World, false, false, "YOUR FREE DRIVE IS OVER.")]
        public void ALossShowsTheMessageOfItsCauseAndReplays(GameMode mode, bool pedestrian, bool trains, string message)
        {
            var screen = Lost(mode: mode, pedestrian: pedestrian, trains: trains).Do("show");
            Assert.Contains("LosePanel/Message: text \"" + message + "\"", screen);
            Assert.DoesNotContain("WinPanel", screen);
            Assert.DoesNotContain("Buttons/Next", screen);
            // Open World offers no Retry, so its row ends after the message check.
            Assert.Equal(mode != GameMode.Open_World, screen.Contains("Buttons/Retry: button"));
            if (mode == GameMode.Open_World) return;

            // A fresh run is used for the retry. Retry goes to Loading with the mode's level 1
            // scene, named from the enum value.
            var play = Lost(mode: mode, pedestrian: pedestrian, trains: trains);
            play.Do("tap Retry");
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
            Assert.Equal(mode + "_Level_1", RALVENIXGameConstants.LevelSceneToLoad);
        }

        [Fact]
        public void TheSetNumberOfLossesOffersToSkipTheLevel()
        {
            // Each Lost on the same run adds one loss. After two, no skip is offered and level 2
            // stays locked.
            var play = Lost();
            Lost(play);
            Assert.DoesNotContain("Buttons/Next", play.Do("show"));
            Assert.False(GameManager.Instance.Levels.GetItem(2).IsUnlocked);

            // The third loss offers NEXT LEVEL, sets LostLevelCount to -1 and marks level 1
            // complete.
            Lost(play);
            Assert.Contains("Buttons/Next/Text: text \"NEXT LEVEL\"", play.Do("show"));
            Assert.Equal(-1, RALVENIXGameConstants.LostLevelCount);
            Assert.True(GameManager.Instance.Levels.GetItem(1).IsCompleted);
            play.Do("tap Next");
            Assert.Equal("Academy_Level_2", RALVENIXGameConstants.LevelSceneToLoad);
        }

        // Academy levels 4 to 6 are the SKILLED difficulty (2 keys in the level data).
        [Fact]
        public void TheWinThatCompletesADifficultyPaysItsKeysOnceWithThePopup()
        {
            var play = new Play();
            var gm = GameManager.Instance;
            gm.Levels.Selected = gm.Levels.GetItem(6);
            RALVENIXGameConstants.gameMode = GameMode.Academy;
            RALVENIXGameConstants.Level_win_lose = true;
            // Reloads GameOver and returns what it prints, so each call shows the screen anew.
            Func<string> over = () => { SceneManager.LoadScene("GameOver"); return play.Do("wait 0.1", "show"); };
            // With levels 4 and 6 done, level 5 is still missing, so no reward shows. Completing 5
            // finishes SKILLED and shows +2 KEYS.
            gm.Levels.GetItem(4).IsCompleted = gm.Levels.GetItem(6).IsCompleted = true;
            Assert.DoesNotContain("ChapterRewardPopup/Panel", over());
            gm.Levels.GetItem(5).IsCompleted = true;
            Assert.Contains("ChapterRewardPopup/Panel/Keys: text \"+2 KEYS\"", over());
            play.Do("tap ChapterRewardPopup/Panel/Close");
            Assert.False(ShowChapterRewardPopup.Instance.isPopUpShowing);
            // The replay pays nothing more.
            Assert.DoesNotContain("ChapterRewardPopup/Panel", over());
            // A balance of 2, not 4, shows the keys were paid once.
            Assert.Equal(2, ScoreManager.GetKeysBalance());
        }

        [Fact]
        public void TheBannerShowsEverySoManyPlaysAndTheBackKeyClosesIt()
        {
            // A 4x4 PNG and a root JSON with one promo entry pointing at it are written to a
            // temporary folder and given to the game through file URIs.
            string dir = Directory.CreateTempSubdirectory().FullName, image = Path.Combine(dir, "banner.png");
            File.WriteAllBytes(image, new Texture2D(4, 4).EncodeToPNG());
            File.WriteAllText(Path.Combine(dir, "root.json"), "{\"result\": {\"ingame_multi_promo\": {\"1\": {\"image_url\": \"" + new Uri(image).AbsoluteUri
                + "\", \"click_url\": \"com.drivingschool.noads\", \"campaign\": \"IAP\"}}}}");
            Application.persistentDataPath = dir;
            RALVENIXGameConstants.dynamicDataLink = new Uri(Path.Combine(dir, "root.json")).AbsoluteUri;
            // Saved before the run so the Play on this folder reads them. Starting at 1, each Lost
            // raises the counter, and the banner is expected only on the third loss.
            RALVENIXGameConstants.GamePlayCounter = 1;
            RALVENIXGameConstants.YoyoFrequency = 2;
            PlayerPrefs.Save();
            var play = new Play(dir, online: true);
            Assert.DoesNotContain("YoYoPanel", Lost(play).Do("wait 1", "show"));
            Assert.DoesNotContain("YoYoPanel", Lost(play).Do("show"));
            Assert.Contains("YoYoPanel/YoyoButton/Text: text \"BUY NOW\"", Lost(play).Do("show"));
            // Escape closes the banner.
            Assert.DoesNotContain("YoYoPanel", play.Do("key Escape", "show"));
        }
    }
}
