/*
 * Covers the pause overlay, laid over the smallest level it needs. Paused registers a level
 * holding only the HUD's UIManager with its on-screen panel and two controls, then loads it. It
 * hides the on-screen UI, stops time and adds the Pause scene. Each test taps through the pause,
 * quit, restart and settings panels, then checks that time scale is back to 1, the inPause flag,
 * the menu tab chosen, the sensitivity setting and which HUD controls are active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Host.Scenes;
using Xunit;

namespace Game.Tests
{
    public class PauseTests
    {
        // The smallest level that Pause runs over: the HUD (UIManager) with its on-screen controls, paused.
        static Play Paused()
        {
            var play = new Play();
            Engine.RegisterScene("PauseTestLevel", () =>
            {
                var hud = Ui.Canvas("HUD");
                var ui = hud.AddComponent<UIManager>();
                // The scene fills only the panel and the right-hand steering and tilt controls
                // that the assertions read.
                ui.onScreenUIPanel = Ui.Panel(hud, "OnScreenUI");
                ui.steeringRight = Ui.Text(ui.onScreenUIPanel, "SteeringWheel").gameObject;
                ui.tiltRight = Ui.Text(ui.onScreenUIPanel, "TiltPedals").gameObject;
            });
            SceneManager.LoadScene("PauseTestLevel");
            play.Do("wait 1");
            // Hiding the HUD, zeroing the time scale and adding Pause on top reproduce the paused
            // state the tests start from; the wait of 1 before lets the level load.
            UIManager.ui.HideOnScreenUI();
            Time.timeScale = 0;
            SceneManager.LoadScene("Pause", LoadSceneMode.Additive);
            play.Do("wait 0.1");
            return play;
        }

        [Fact]
        public void ResumeRestartHomeAndSensitivity()
        {
            var play = Paused();
            Assert.Contains("QuitPanel/Question", play.Do("tap Home", "show"));
            // No on each panel returns to the pause panel, and the slider sets tilt sensitivity to
            // 7.
            Assert.Contains("PausePanel/Resume", play.Do("tap QuitPanel/No", "tap Restart", "tap RestartPanel/No", "slide Sensitivity 7", "show"));
            Assert.Equal(7, RALVENIXGameConstants.tiltSensitivity);

            // Resume restores time, clears inPause and shows the on-screen controls again, while
            // the pause buttons are no longer printed.
            var screen = play.Do("tap Resume", "show");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Pause.inPause);
            Assert.Contains("OnScreenUI/SteeringWheel", screen);
            Assert.DoesNotContain("PausePanel/Restart: button", screen);
        }

        [Theory]
        [InlineData("Home", "Academy")]
        [InlineData("LevelSelect", "Extreme")]
        public void YesOnTheQuitPanelLeavesTheLevelForTheMenu(string button, string tab)
        {
            var play = Paused();
            // Both rows set Extreme mode and the Academy state. Home is expected to open the
            // Academy tab and LevelSelect the Extreme tab.
            RALVENIXGameConstants.gameMode = GameMode.Extreme;
            RALVENIXGameConstants.MainMenuState = MENUSTATE.Academy_Menu;
            play.Do("tap " + button, "tap QuitPanel/Yes");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("MenuBottomToggle/" + tab + ": toggle on", play.Do("show"));
        }

        // GamePlay's level select (the pause panel's other script) leaves the level for the level select of the mode.
        [Fact]
        public void GamePlaysLevelSelectOpensTheModesLevelSelect()
        {
            var play = Paused();
            RALVENIXGameConstants.gameMode = GameMode.Extreme;
            // Called directly on the pause scene's GamePlay. Though the mode is Extreme, the test
            // expects Academy_LevelSelect, with time restored.
            Object.FindObjectOfType<GamePlay>().OpenLevelSelect();
            Assert.Contains("Academy_LevelSelect/Pages/Page1/Level1: button", play.Do("wait 0.1", "show"));
            Assert.Equal("Academy_LevelSelect", SceneManager.GetActiveScene().name);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void SettingsReplacePauseAndSetTheHudControls()
        {
            var play = Paused();
            // Settings replaces Pause rather than stacking on it, and it restores time.
            Assert.Contains("scene Settings:", play.Do("tap Settings", "wait 1", "show"));
            Assert.DoesNotContain("scene Pause:", play.Do("show"));
            Assert.Equal(1f, Time.timeScale);

            // After Tilt and FlipControls, tiltLeft is active and neither right-hand control is.
            play.Do("tap Tilt", "tap FlipControls");
            Assert.True(UIManager.ui.tiltLeft.activeSelf);
            Assert.False(UIManager.ui.steeringRight.activeSelf || UIManager.ui.tiltRight.activeSelf);
        }
    }
}
