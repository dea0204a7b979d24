/*
 * Covers the main menu and the back navigation of its screens. Each test starts a Play, sets
 * RALVENIXGameConstants.MainMenuState or registers small scenes with Engine.RegisterScene, then
 * loads a scene. It drives the scene with taps and Escape keys and checks the active scene, which
 * scenes are loaded, the menu state and the toggle text printed by show. The menu state is set
 * before Menu loads, since the menu opens the tab that the state names.
 */
using GameFramework.UI.Dialogs.Components;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        static string Active { get { return SceneManager.GetActiveScene().name; } }

        /// <summary>
        /// Sets the state before loading Menu, then waits briefly so the tab is built before the
        /// first command.
        /// </summary>
        static Play AtMenu(MENUSTATE state)
        {
            var play = new Play();
            RALVENIXGameConstants.MainMenuState = state;
            SceneManager.LoadScene("Menu");
            play.Do("wait 0.1");
            return play;
        }

        [Fact]
        public void MenuOpensTheTabTheStateNamesAndItsTogglesOpenTheOthers()
        {
            var play = AtMenu(MENUSTATE.Extreme_Menu);
            var screen = play.Do("show");
            Assert.Contains("MenuBottomToggle/Extreme: toggle on", screen);
            Assert.Contains("Extreme_Menu/ChaptersButton: button", screen);
            // Opening on the Extreme tab also sets the game mode to Extreme.
            Assert.Equal(GameMode.Extreme, RALVENIXGameConstants.gameMode);

            // Switching tabs updates both the menu state and the game mode. PlayButton on
            // FreeDrive opens the free-mode level select.
            play.Do("tap FreeDrive");
            Assert.Equal(MENUSTATE.FreeDrive_Menu, RALVENIXGameConstants.MainMenuState);
            Assert.Equal(GameMode.Open_World, RALVENIXGameConstants.gameMode);
            play.Do("tap PlayButton");
            Assert.Equal("LevelSelect_FreeMode", Active);
        }

        [Fact]
        public void ShopTabOpensItsSceneOverTheMenuAndBackClosesItOnTheAcademyTab()
        {
            var play = AtMenu(MENUSTATE.Academy_Menu);
            // Registers Shop_Menu as a scene holding one Shop object, so the tab has a scene to
            // load.
            Engine.RegisterScene("Shop_Menu", () => new GameObject("Shop"));
            // The shop loads over the menu, and Menu stays the active scene.
            play.Do("tap Shop");
            Assert.True(SceneManager.GetSceneByName("Shop_Menu").isLoaded);
            Assert.Equal("Menu", Active);

            // Escape unloads the shop and sets the state back to the Academy tab.
            play.Do("key Escape");
            Assert.False(SceneManager.GetSceneByName("Shop_Menu").isLoaded);
            Assert.Equal(MENUSTATE.Academy_Menu, RALVENIXGameConstants.MainMenuState);
            Assert.Contains("MenuBottomToggle/Academy: toggle on", play.Do("show"));
        }

        [Fact]
        public void BackKeyAndBackButtonGoToTheScenesTheCodeNames()
        {
            var play = AtMenu(MENUSTATE.Extreme_Menu);
            // Escape on the chapters screen returns to Menu on the tab it came from.
            play.Do("tap ChaptersButton", "key Escape");
            Assert.Equal("Menu", Active);
            Assert.Contains("MenuBottomToggle/Extreme: toggle on", play.Do("show"));
            // Back on Settings closes Settings only.
            play.Do("tap SettingsButton", "key Escape");
            Assert.Equal("Menu", Active);
            Assert.DoesNotContain("scene Settings", play.Do("show"));

            // The free-drive level select's Back button also returns to Menu, on the FreeDrive
            // tab.
            play.Do("tap FreeDrive", "tap PlayButton", "tap Back");
            Assert.Equal("Menu", Active);
            Assert.Contains("MenuBottomToggle/FreeDrive: toggle on", play.Do("show"));
        }

        [Fact]
        public void BackClosesAPopupFirstDoesNothingOnResultScreensAndLeavesSettingsForTheAcademyTab()
        {
            var play = new Play();
            GameObject popup = null;
            // Each load of a registered scene builds a popup, a screen whose BackButtonFunction
            // disables it, and a Back button. The popup variable is reassigned on each load, so
            // assertions see the latest one.
            System.Action build = () =>
            {
                popup = new GameObject("Popup");
                new GameObject("Screen").AddComponent<BackButtonFunction>().PopupsToDisable = new[] { popup };
                new GameObject("Back").AddComponent<Button>().gameObject.AddComponent<BackButton>();
            };
            Engine.RegisterScene("Screen", () => build());
            Engine.RegisterScene("GameOverScreen", () => build());
            RALVENIXGameConstants.MainMenuState = MENUSTATE.Academy_Menu;

            SceneManager.LoadScene("GameOverScreen");
            // On GameOverScreen the first Escape hides the popup and the second does nothing, so
            // the result screen stays active.
            play.Do("wait 0.1", "key Escape", "key Escape");
            Assert.False(popup.activeSelf);
            Assert.Equal("GameOverScreen", Active);

            SceneManager.LoadScene("Screen");
            play.Do("wait 0.1");
            // With Settings as the previous scene, the first Back closes the popup and the second
            // returns to Menu. The tab is Academy even though the state was set to Extreme.
            RALVENIXGameConstants.PreviousScene = "Settings";
            RALVENIXGameConstants.MainMenuState = MENUSTATE.Extreme_Menu;
            play.Do("tap Back", "tap Back");
            Assert.Equal("Menu", Active);
            Assert.Equal(MENUSTATE.Academy_Menu, RALVENIXGameConstants.MainMenuState);
        }

        [Fact]
        public void AcademyLevelSelectBackHidesTheVehiclePopupThenTheShopThenGoesBack()
        {
            var play = new Play();
            ShowVehiclePopUp vehicle = null;
            // LevelSelectScreen gets the academy back handler and a VehiclePopUp carrying a
            // DialogInstance next to ShowVehiclePopUp.
            Engine.RegisterScene("LevelSelectScreen", () =>
            {
                new GameObject("Screen").AddComponent<AcademyLevelSelectBackButtonFunction>();
                var go = new GameObject("VehiclePopUp");
                go.AddComponent<DialogInstance>();
                vehicle = go.AddComponent<ShowVehiclePopUp>();
            });
            Engine.RegisterScene("Shop_Menu", () => new GameObject("Shop"));
            // Menu is opened before the level select, and the last Escape is expected to return to
            // it.
            SceneManager.LoadScene("Menu");
            play.Do("wait 0.1");
            SceneManager.LoadScene("LevelSelectScreen");
            play.Do("wait 0.1");
            // Three layers are stacked: the vehicle popup, then the shop loaded on top with the
            // Shop state. Each Escape removes one layer in that order.
            vehicle.PopUp.Show();
            RALVENIXGameConstants.MainMenuState = MENUSTATE.Shop_Menu;
            SceneManager.LoadScene("Shop_Menu", LoadSceneMode.Additive);

            play.Do("key Escape");
            Assert.False(vehicle.PopUp.IsShown);
            Assert.True(SceneManager.GetSceneByName("Shop_Menu").isLoaded);
            play.Do("key Escape");
            Assert.False(SceneManager.GetSceneByName("Shop_Menu").isLoaded);
            // Closing the shop puts the state back on the Academy tab before the final Escape
            // leaves for Menu.
            Assert.Equal(MENUSTATE.Academy_Menu, RALVENIXGameConstants.MainMenuState);
            play.Do("key Escape");
            Assert.Equal("Menu", Active);
        }
    }
}
