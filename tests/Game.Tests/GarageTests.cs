using System.IO;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class GarageTests
    {
        static Play AtGarage(Play play = null, int coins = 0)
        {
            play = play ?? new Play();
            // Only a positive amount is written, so coins 0 keeps the balance already saved.
            if (coins > 0) ScoreManager.SetCoinBalance(coins);
            SceneManager.LoadScene("Menu");
            // A moment for the Menu to come up, the garage button, then 1 s for the garage to
            // open.
            play.Do("wait 0.1", "tap GarageButton", "wait 1");
            return play;
        }

        [Fact]
        public void ACarUnlockedByAdsCountsItsVideosAcrossRunsAndIsTakenAtTheLast()
        {
            var play = AtGarage();
            // The car after the first costs 3 ADS; each Buy tap counts one video, so two taps
            // leave 1.
            Assert.Contains("Price: text \"3 ADS\"", play.Do("tap NextButton", "show"));
            Assert.Contains("Price: text \"1 ADS\"", play.Do("tap BuyButton", "tap BuyButton", "show"));
            // Not yet unlocked, so not selected either.
            Assert.NotEqual("Limo", RALVENIXGameConstants.CurrentCar);

            // The video count is saved: on the next run one more tap completes it, and the car is
            // selected at once.
            play = AtGarage(play.Restart());
            Assert.Contains("SelectButton/Text: text \"SELECTED\"", play.Do("tap NextButton", "tap BuyButton", "show"));
            Assert.Equal("Limo", RALVENIXGameConstants.CurrentCar);
        }

        [Fact]
        public void GarageBrowsesCategoriesAndTheSelectedCarIsKeptForTheNextRun()
        {
            var play = AtGarage();
            var screen = play.Do("show");
            // The garage opens on the Sedan category with its toggle on.
            Assert.Contains("CarName: text \"SEDAN\"", screen);
            Assert.Contains("SEDAN: toggle on", screen);
            screen = play.Do("tap SPORTS", "wait 1", "show");
            // The Sports category opens on the Coupe, priced at 500 coins. A car not yet owned has
            // no SelectButton.
            Assert.Contains("CarName: text \"COUPE\"", screen);
            Assert.Contains("Price: text \"500 COINS\"", screen);
            Assert.Contains("Stats: text \"SPEED 160  HEALTH 80\"", screen);
            Assert.DoesNotContain("SelectButton", screen);
            play.Do("tap HATCHBACK", "wait 1", "tap SelectButton");
            Assert.Equal("Hatchback", RALVENIXGameConstants.CurrentCar);

            // After a restart, the garage opens on the chosen car, marked SELECTED.
            screen = AtGarage(play.Restart()).Do("show");
            Assert.Contains("CarName: text \"HATCHBACK\"", screen);
            Assert.Contains("SelectButton/Text: text \"SELECTED\"", screen);
        }

        [Fact]
        public void BuyingSpendsTheCoinsAndShortCoinsLeadToTheStoresCoinTab()
        {
            var play = AtGarage(coins: 1000);
            // With 1000 coins, Buy offers Custom1 labelled BUY 500.
            var screen = play.Do("tap SPORTS", "wait 1", "tap BuyButton", "show");
            Assert.Contains("Custom1: text \"BUY 500\"", screen);
            // Paying leaves 500, saves the unlock under KEY_ISCARUNLOCKED plus the car name, and
            // selects the car.
            screen = play.Do("tap Custom1", "wait 0.5", "show");
            Assert.Contains("Balances/Coins: text \"500\"", screen);
            Assert.True(P31Prefs.getBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + "Coupe"));
            Assert.Equal("Coupe", RALVENIXGameConstants.CurrentCar);

            // The next car is out of reach of the 500 left, so the not-enough popup appears.
            screen = play.Do("tap NextButton", "tap BuyButton", "show");
            Assert.Contains("NotEnoughPopUp/Dialog/Title: text \"NOT ENOUGH COINS\"", screen);
            // Yes opens Shop_Menu with its tab control on index 1.
            screen = play.Do("tap YesButton", "wait 1", "show");
            Assert.Contains("scene Shop_Menu", screen);
            Assert.Contains("ShopCanvas/Tabs: segmented 1 of", screen);
        }

        /// <summary>
        /// Custom1 charges the full 500: with 400 nothing is taken and the Menu is shown; with 500
        /// the car unlocks and 0 is left. Custom2 takes 100 of 400 and leaves the car locked.
        /// </summary>
        [Theory]
        [InlineData("Custom1", 400, 400, false, "Menu")]
        [InlineData("Custom1", 500, 0, true, "Garage")]
        [InlineData("Custom2", 400, 300, false, "Garage")]
        public void ACarIsBoughtOnlyWithItsPriceAndALoanDoesNotUnlockIt(string button, int coins, int left, bool unlocked, string scene)
        {
            var play = AtGarage(coins: coins);
            play.Do("tap SPORTS", "wait 1", "tap BuyButton", "tap " + button, "wait 0.5");
            Assert.Equal(left, ScoreManager.GetCoinBalance());
            Assert.Equal(unlocked, P31Prefs.getBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + "Coupe"));
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ABundleCarDownloadsFromItsFolderThroughItsStatesAndOfflineTheGarageSaysSo()
        {
            var offline = AtGarage();
            // The second SUV car is a bundle car. Offline, Download opens an alert, which OK
            // closes.
            offline.Do("tap SUV", "wait 1", "tap NextButton", "tap DownloadButton");
            Assert.True(EtceteraAndroid.IsAlertOpen);
            offline.Do("alert OK");

            var dir = Directory.CreateTempSubdirectory().FullName;
            // The manifest file, named Android, lists Monster with no dependencies.
            File.WriteAllText(Path.Combine(dir, "Android"), "{\"AssetBundleManifest\":{\"Monster\":[]}}");
            File.WriteAllText(Path.Combine(dir, "Monster"), "{\"Monster\":\"car\"}");
            var play = new Play(online: true);
            PlayerPrefs.SetString("Level_Pack_URL", "file://" + dir + "/");
            // A status left at IS_DOWNLOADING by a stopped session must be back at 0 when a new
            // session opens the same data folder.
            PlayerPrefs.SetInt("Monster_status", LevelPackManager.Instance.IS_DOWNLOADING);
            play.Session.Stop();
            play = new Play(play.DataDir, online: true);
            Assert.Equal(0, PlayerPrefs.GetInt("Monster_status"));
            // Opening the car's page downloads it: the status becomes 3, and the bundle is saved
            // in the data folder.
            var screen = AtGarage(play).Do("tap SUV", "wait 1", "tap NextButton", "show");
            Assert.Equal(3, PlayerPrefs.GetInt("Monster_status"));
            Assert.True(File.Exists(Path.Combine(play.DataDir, "Monster")));
            // The garage shows an instance of the downloaded car.
            Assert.Contains("Monster(Clone)", screen);
            play.Do("tap SelectButton");
            Assert.Equal("Monster", RALVENIXGameConstants.CurrentCar);
        }

        [Fact]
        public void ABundleCarDownloadedAgainInALevelLoadsItsDependencyAgainWhenTheLevelRestarts()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            // Here Monster depends on MonsterParts, so loading the car also loads that bundle.
            File.WriteAllText(Path.Combine(dir, "Android"), "{\"AssetBundleManifest\":{\"Monster\":[\"MonsterParts\"]}}");
            File.WriteAllText(Path.Combine(dir, "Monster"), "{\"Monster\":\"car\"}");
            File.WriteAllText(Path.Combine(dir, "MonsterParts"), "{\"Parts\":\"x\"}");
            // The data folder already holds the Monster bundle, and the saved prefs record it as
            // downloaded and selected.
            var data = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(data, "Monster"), "{\"Monster\":\"car\"}");
            // Downloaded under the car list's older asset name: the level downloads it again.
            File.WriteAllText(Path.Combine(data, "playerprefs.json"), "{\"Level_Pack_URL\": \"file://" + dir + "/\", \"Monster_status\": 3, " +
                "\"Monster_assetName\": \"OldMonster\", \"CurrentCar\": \"Monster\"}");
            var play = new Play(data, online: true);
            string failed = null;
            // Unity logs a "can't be loaded" message when a bundle is loaded while an identical
            // one is still loaded; the callback keeps such a message.
            Application.LogCallback log = (text, stack, type) => { if (text.Contains("can't be loaded")) failed = text; };
            Application.logMessageReceived += log;
            var gm = GameFramework.GameStructure.GameManager.Instance;
            // World item 1 and level item 1, selected directly for Academy_Level_1.
            gm.Worlds.Selected = gm.Worlds.GetItem(1);
            gm.Levels.Selected = gm.Levels.GetItem(1);
            SceneManager.LoadScene("Academy_Level_1");
            play.Do("wait 6");
            // Downloading in the level rewrites the saved asset name to Monster.
            Assert.Equal("Monster", PlayerPrefs.GetString("Monster_assetName"));
            // Restart from the pause menu reloads the level, which loads the car and its
            // dependency again.
            var screen = play.Do("tap PauseButton", "tap Restart", "tap RestartPanel/Yes", "wait 6", "show");
            // Detached before the assertions, so the handler does not stay subscribed if one of
            // them fails.
            Application.logMessageReceived -= log;
            Assert.Null(failed);
            Assert.Contains("Monster(Clone)", screen);
        }
    }
}
