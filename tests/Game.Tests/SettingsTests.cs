/*
 * Tests for the Settings scene, which is loaded additively on top of whatever scene Play started
 * in. Choices are checked by starting a new Play on the same DataDir, or by Restart, and comparing
 * with a Play on a fresh directory. The "show" dump reports toggles, sliders and segmented
 * controls by name and value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests
    {
        static Play OpenSettings(Play play)
        {
            // Additive, so after Back a scene count of 1 means Settings unloaded itself and left
            // the starting scene.
            SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
            play.Do("wait 1");
            return play;
        }

        [Fact]
        public void ChoicesAreKeptForTheNextRun()
        {
            var play = OpenSettings(new Play());
            // Changes every kind of control: buttons, a toggle, two sliders, a segmented choice on
            // the instructor tab, and the Revive switch.
            play.Do("tap Buttons", "tap FlipControls", "slide TiltSensitivity 8", "tap ABS", "tap ManualTransmission", "tap Revive",
                "slide Volume 0.4", "tap InstructorTab", "select InstructorControl 1", "tap Back");
            Assert.Equal(1, SceneManager.sceneCount);
            play.Session.Stop();

            // Another device's first run has the defaults; this one's next run the choices.
            Assert.Contains("ManualTransmission/Off: text \"MANUAL OFF\"", OpenSettings(new Play()).Do("show"));
            Assert.False(GameConstants.isReviveOn);
            // Same DataDir, so the saved choices load; the two dumps are joined, one per tab.
            var screen = OpenSettings(new Play(play.DataDir)).Do("tap InstructorTab", "show", "tap ControlsTab", "show");
            // Compared to three decimal places, since volume is a float.
            Assert.Equal(0.4f, AudioListener.volume, 3);
            Assert.Contains("InstructorControl: segmented 1 of", screen);
            // The chosen Buttons layout shows as not interactable.
            Assert.Contains("ControlsPanel/Buttons: button (not interactable)", screen);
            Assert.Contains("FlipControls: toggle on", screen);
            Assert.Contains("TiltSensitivity: slider 8 of", screen);
            Assert.Contains("ABS: toggle off", screen);
            Assert.Contains("ManualTransmission/On: text \"MANUAL ON\"", screen);
            Assert.True(GameConstants.isReviveOn);
        }

        // Left-hand steering (the older selector) is the flipped layout: the flip toggle shows it at once.
        [Fact]
        public void LeftHandSteeringTurnsTheFlipToggleOn()
        {
            var play = OpenSettings(new Play());
            // Invoked through onClick directly, because the tests tap controls by object name.
            Object.FindObjectOfType<SettingsManager>().LHC.onClick.Invoke();
            Assert.Contains("FlipControls: toggle on", play.Do("show"));
            Assert.True(RALVENIXGameConstants.ControlsFlipped);
        }

        [Fact]
        public void MuteTogglesTheVolumeAndIsKeptAsTheSliderIs()
        {
            var play = OpenSettings(new Play());
            play.Do("tap Mute");
            Assert.Equal(0f, AudioListener.volume);
            // Three taps in all leave it muted; Restart keeps that, and one more tap brings the
            // volume back to 1.
            play.Do("tap Mute", "tap Mute");
            play = play.Restart();
            Assert.Equal(0f, AudioListener.volume);
            OpenSettings(play).Do("tap Mute");
            Assert.Equal(1f, AudioListener.volume);
        }

        [Theory]
        [InlineData("MoreGames"), InlineData("Facebook"), InlineData("Twitter"), InlineData("Whatsapp"), InlineData("Email"), InlineData("Privacy")]
        public void LinksNeedTheNetwork(string link)
        {
            // Offline each link shows an alert that OK answers; online no alert opens.
            Assert.Contains("answered the alert: OK", OpenSettings(new Play()).Do("tap " + link, "alert OK"));
            Assert.Contains("no alert is open", OpenSettings(new Play(online: true)).Do("tap " + link, "alert OK"));
        }
    }
}
