/*
 * Covers the chapter and level select flow: level data loading into PlayerPrefs, unlocking
 * chapters with coins or rewarded videos, paging through levels, choosing a level and loading
 * level scenes. Each test builds a Play, which resets the engine and starts a host session on a
 * temporary data folder. The test then drives the game with text commands through Play.Do and
 * checks the printed screen text, the active scene name and the static game state. Settings that
 * must be seen at startup are saved into the data folder before the Play that reuses it is built.
 */
using System;
using System.IO;
using System.Linq;
using GameFramework.GameStructure;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class LevelSelectTests
    {
        /// <summary>
        /// Read on each use, so an assertion sees the scene left by the commands just run.
        /// </summary>
        static string Active { get { return SceneManager.GetActiveScene().name; } }

        /// <summary>
        /// Starts a fresh run with the given coin balance and opens ChapterSelect; the short wait
        /// lets the scene load before the first tap.
        /// </summary>
        static Play AtChapters(int coins = 0)
        {
            var play = new Play();
            // The balance is set after the Play is built, so it lands in the run the test drives.
            ScoreManager.SetCoinBalance(coins);
            SceneManager.LoadScene("ChapterSelect");
            play.Do("wait 0.1");
            return play;
        }

        [Fact]
        public void LevelDataFillsEachModesTablesFromTheBundledData()
        {
            // Building a Play starts the session, which is expected to fill the per-mode
            // PlayerPrefs tables from the bundled data without any command.
            new Play();
            Assert.Equal(new[] { 2, 3, 3, 4, 4, 5 }, PlayerPrefsX.GetIntArray("Academy_rules").Take(6));
            Assert.Equal(360, PlayerPrefsX.GetIntArray("Extreme_star_3")[3]);
            Assert.Equal(1.5f, PlayerPrefsX.GetFloatArray("Academy_multiplier")[4]);
            Assert.Equal(2, PlayerPrefs.GetInt("SKILLED_KeysReward"));
            Assert.Equal(3, PlayerPrefs.GetInt("Extreme_KeysReward"));
        }

        [Fact]
        public void OnlineTheDataComesFromTheAddressSetAndElseFromTheBundle()
        {
            // A local JSON file with Version 2 and rules 9 for entry 1 is given to the game as the
            // Academy data address through a file URI.
            string dir = Directory.CreateTempSubdirectory().FullName, file = Path.Combine(dir, "academy.json");
            File.WriteAllText(file, "{\"Version\": 2, \"1\": {\"Rules\": 9}}");
            Application.persistentDataPath = dir;
            RALVENIXGameConstants.AcademyLevelDataURL = new Uri(file).AbsoluteUri;
            // Saving writes these settings into the temporary folder, which the Play below reuses
            // as its data folder.
            PlayerPrefs.Save();
            // Clearing the loaded flag makes the new session fetch the level data again.
            RALVENIXGameConstants.isLevelDynamicDataLoaded = false;
            // The session runs online so the address is read, and the wait gives the download time
            // to finish.
            new Play(dir, online: true).Do("wait 0.2");
            Assert.Equal(9, PlayerPrefsX.GetIntArray("Academy_rules")[0]);
            // The Extreme table is expected to keep its bundled first rule of 5.
            Assert.Equal(5, PlayerPrefsX.GetIntArray("Extreme_rules")[0]);
        }

        [Theory]
        [InlineData(999)]
        [InlineData(1000)]
        public void ALockedChapterShowsItsPriceAndUnlocksOnlyWithEnoughCoins(int coins)
        {
            // At 999 the balance is one coin short of the 1000 price and at 1000 it is exactly
            // enough, so the two rows check both sides of the >= boundary.
            bool enough = coins >= 1000;
            var play = AtChapters(coins);
            var popup = play.Do("tap Chapters/Extreme", "show");
            Assert.Contains("EXTREME: UNLOCK FOR 1000 COINS, OR REACH 10 XP.", popup);
            // With enough coins the cancel button reads UNLOCK; without them the yes button reads
            // BUY COINS. The other label must be absent.
            Assert.Contains(enough ? "CancelButton/Text: text \"UNLOCK\"" : "YesButton/Text: text \"BUY COINS\"", popup);
            Assert.DoesNotContain(enough ? "BUY COINS" : "\"UNLOCK\"", popup);

            // UNLOCK spends 1000 and stays on ChapterSelect, while BUY COINS spends nothing and
            // goes to Menu: 1000 coins end at 0, and 999 stay at 999.
            play.Do(enough ? "tap CancelButton" : "tap YesButton");
            Assert.Equal(coins - (enough ? 1000 : 0), ScoreManager.GetCoinBalance());
            Assert.Equal(enough ? "ChapterSelect" : "Menu", Active);
            // Restart saves and starts again on the same data folder, so the unlock of world 2
            // must have been persisted.
            play = play.Restart();
            Assert.Equal(enough, GameManager.Instance.Worlds.GetItem(2).IsUnlocked);
            if (!enough) return;

            // Only an unlocked chapter goes on: opening it, then pressing Escape, returns to Menu
            // with the Extreme tab state.
            SceneManager.LoadScene("ChapterSelect");
            play.Do("wait 0.1", "tap Chapters/Extreme", "key Escape");
            Assert.Equal("Menu", Active);
            Assert.Equal(MENUSTATE.Extreme_Menu, RALVENIXGameConstants.MainMenuState);
        }

        [Fact]
        public void FreeDriveUnlocksAfterThreeRewardedVideos()
        {
            var play = AtChapters();
            Assert.Contains("WatchVideoButton/Text: text \"WATCH 3 ADS TO UNLOCK OPEN WORLD\"", play.Do("tap Chapters/FreeDrive", "show"));
            // Two videos are not enough. The third removes the watch button and unlocks world 3.
            play.Do("tap WatchVideoButton", "tap WatchVideoButton");
            Assert.False(GameManager.Instance.Worlds.GetItem(3).IsUnlocked);
            Assert.DoesNotContain("WatchVideoButton/Text", play.Do("tap WatchVideoButton", "show"));
            Assert.True(GameManager.Instance.Worlds.GetItem(3).IsUnlocked);
        }

        [Fact]
        public void ChoosingLevelOneShowsTheLoadingScreenThenTheLevelScene()
        {
            var play = AtChapters();
            // After one page to the right, Level4 on Page2 is shown but locked, and Page1 is no
            // longer shown.
            var levels = play.Do("tap Chapters/Academy", "wait 0.1", "tap Right", "wait 0.4", "show");
            Assert.Contains("Pages/Page2/Level4: button (not interactable)", levels);
            Assert.DoesNotContain("Page1", levels);
            // Taps on a hidden or non-interactable level are refused, and the refusal reason is
            // printed. Level1 is hidden while Page2 shows, and Level2 is locked once back on
            // Page1.
            Assert.Contains("refused: Page1/Level1: hidden", play.Do("tap Page1/Level1", "tap Left", "wait 0.4"));
            Assert.Contains("refused: Academy_LevelSelect/Pages/Page1/Level2: not interactable", play.Do("tap Level2"));

            // Level1 is open, so tapping it brings up the loading screen with a tip.
            Assert.Contains("LoadingScreen/Tip", play.Do("tap Level1", "show"));
            // After 2 seconds the level scene is active and LoadingTips still exists; 3 seconds
            // later it is gone and the mode is Academy.
            play.Do("wait 2");
            Assert.Equal("Academy_Level_1", Active);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<LoadingTips>());
            play.Do("wait 3");
            Assert.Null(UnityEngine.Object.FindObjectOfType<LoadingTips>());
            Assert.Equal(GameMode.Academy, RALVENIXGameConstants.gameMode);
        }

        // A press during a slide is not counted, and a slide cut short by leaving the level select leaves the pages working.
        [Fact]
        public void PagesFollowThePressesDuringASlideAndAfterOneCutShort()
        {
            var play = AtChapters();
            // Left is pressed during the slide started by Right and is not counted, so the view
            // rests on Page2. The next Left, after the slide, brings it back to Page1.
            var levels = play.Do("tap Chapters/Academy", "wait 0.1", "tap Right", "tap Left", "wait 0.4", "tap Left", "wait 0.4", "show");
            Assert.Contains("Pages/Page1/Level1", levels);
            Assert.DoesNotContain("Page2", levels);

            // Right starts a slide and Back leaves mid-slide. After coming back through
            // ChaptersButton, a fresh Right must still reach Page2.
            play.Do("tap Right", "tap Back", "wait 0.1", "tap ChaptersButton", "tap Chapters/Academy", "wait 0.1");
            levels = play.Do("tap Right", "wait 0.4", "show");
            Assert.Contains("Pages/Page2/Level4", levels);
            Assert.DoesNotContain("Page1", levels);
        }

        [Fact]
        public void LevelsAreChosenOnlyWhenUnlockedAndCountedByDifficulty()
        {
            new Play();
            var levels = LevelDataManager.instance;
            // Level 2 is locked on a fresh run, so PlayLevel returns false, and after one engine
            // step the active scene is still Intro.
            Assert.False(levels.PlayLevel(2));
            Engine.Step();
            Assert.Equal("Intro", Active);
            // NOVICE holds three levels. Completing level 1 counts one NOVICE win and leaves
            // SKILLED at zero.
            Assert.Equal(3, levels.GetTotalLevelsForDifficulty(ACADEMYDIFFICULTY.NOVICE));
            GameManager.Instance.Levels.GetItem(1).IsCompleted = true;
            Assert.Equal(1, levels.GetTotalLevelsWonForDifficulty(ACADEMYDIFFICULTY.NOVICE));
            Assert.Equal(0, levels.GetTotalLevelsWonForDifficulty(ACADEMYDIFFICULTY.SKILLED));

            // The level after item 7 is expected to be Extreme_Level_2, with the mode switched to
            // Extreme.
            GameManager.Instance.Levels.Selected = GameManager.Instance.Levels.GetItem(7);
            levels.LoadNextLevel();
            Assert.Equal("Extreme_Level_2", RALVENIXGameConstants.LevelSceneToLoad);
            Assert.Equal(GameMode.Extreme, RALVENIXGameConstants.gameMode);
        }

        [Fact]
        public void ALevelSceneThatCannotBeLoadedRaisesTheAlertAndGoesBackToTheChapters()
        {
            var play = new Play();
            // The Loading scene is expected to fail on this scene name and raise an alert after
            // its wait; answering Not Now returns to ChapterSelect.
            RALVENIXGameConstants.LevelSceneToLoad = "Academy_Level_99";
            SceneManager.LoadScene("Loading");
            play.Do("wait 3");
            Assert.True(Prime31.EtceteraAndroid.IsAlertOpen);
            play.Do("alert Not Now", "wait 0.1");
            Assert.Equal("ChapterSelect", Active);
        }

        [Fact]
        public void CityGateShowsTheLoaderWhileItAddsTheNextCityScene()
        {
            var play = new Play();
            SceneManager.LoadScene("Open_World_Level_1");
            // The wait lets the first city scene finish loading before the gate fires.
            play.Do("wait 3.5");
            var car = new GameObject("Car") { tag = "Car" };
            var gate = new GameObject("Gate").AddComponent<CityGate>();
            gate.levelToLoad = "Open_World_Level_2";
            gate.levelToUnload = "";
            // The trigger is sent directly, with a collider on an object tagged Car as the
            // entering body.
            gate.SendMessage("OnTriggerEnter", car.AddComponent<BoxCollider>());
            play.Do("wait 0.5");
            // Half a second in, the Loader scene is loaded. By two seconds the next city is loaded
            // and Loader is gone.
            Assert.True(gate.GetLoadedSceneByName("Loader"));
            play.Do("wait 1.5");
            Assert.True(gate.GetLoadedSceneByName("Open_World_Level_2"));
            Assert.False(gate.GetLoadedSceneByName("Loader"));
        }
    }
}
