/*
 * Tests for startup routing. They cover the loading overlay that lasts through one scene switch,
 * the consent popup on a first run, consent links that need the network, and where the instructor
 * scene's Next button leads on first and later runs. The assembly attribute runs every test class
 * in sequence, since they all share Unity's static scene manager, PlayerPrefs and game constants.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class StartupTests
    {
        [Fact]
        public void LoadingSceneOutlivesOneSceneSwitchThenGoesThreeSecondsLater()
        {
            new Play();
            // A minimal scene holding only an object named "Next", registered so LoadScene can
            // find it.
            Engine.RegisterScene("NextScene", () => new GameObject("Next"));

            SceneManager.LoadScene("NextScene");
            // One engine step completes the switch; the loading overlay is still there afterwards.
            Engine.Step();
            Assert.Equal("NextScene", SceneManager.GetActiveScene().name);
            Assert.NotNull(Object.FindObjectOfType<LoadingScene>());

            Engine.Run(2.9f);
            Assert.NotNull(Object.FindObjectOfType<LoadingScene>());
            Engine.Run(0.2f);
            // 2.9 seconds in it is still present and by 3.1 it is gone, so it is removed three
            // seconds after the switch.
            Assert.Null(Object.FindObjectOfType<LoadingScene>());
        }

        static string Active { get { return SceneManager.GetActiveScene().name; } }

        [Fact]
        public void FirstRunAsksForConsentAndRecordsTheAnswerBeforeTheInstructor()
        {
            var play = new Play();
            Assert.Contains("GDPRPopup/Dialog/YesButton: button", play.Do("show"));
            play.Do("tap YesButton", "alert Agree");

            Assert.True(RALVENIXGameConstants.G2WGDPRPopupShown);
            // Agreeing records the one-time ad permission and sets MoPub consent to CONSENTED
            // before moving on to the instructor.
            Assert.Equal("oneTime", PlayerPrefs.GetString("FTUE_ad_permission"));
            Assert.Equal(MoPubAndroid.ConsentStatus.CONSENTED, MoPubAndroid.CurrentConsentStatus);
            Assert.Equal("InstructorScene", Active);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ConsentLinksOpenOnlyWithTheNetworkUp(bool online)
        {
            var play = new Play(online: online);
            string opened = null;
            Application.LogCallback log = (text, stack, type) => { if (text.StartsWith("Application.OpenURL")) opened = text; };
            Application.logMessageReceived += log;
            play.Do("tap PrivacyPolicyButton");
            Application.logMessageReceived -= log;

            // The privacy link opens only online; offline, opened stays null and an alert is
            // shown.
            Assert.Equal(online ? "Application.OpenURL http://www.studio.example/corporate/privacy-policy.asp" : null, opened);
            Assert.Equal(!online, Prime31.EtceteraAndroid.IsAlertOpen);
            if (!online) play.Do("alert OK");
            // Either way the run is still on Intro.
            Assert.Equal("Intro", Active);
        }

        [Fact]
        public void ChosenInstructorIsKeptAndTheNextRunStartsAtTheMenu()
        {
            var play = new Play();
            // Choosing instructor 1 and tapping Next on a first run leads to the level select.
            play.Do("tap CloseButton", "alert Agree", "select InstructorControl 1", "tap NextButton");
            Assert.Equal("Academy_LevelSelect", Active);

            play = play.Restart();
            Assert.Equal("Menu", Active);
            // The next run starts at the Menu and keeps group 1.
            Assert.Equal(1, RALVENIXGameConstants.SelectedInstructorGroup);
        }

        [Fact]
        public void InstructorNextGoesToLevelSelectOnceThenToMenuAndToSettingsFromElsewhere()
        {
            var play = new Play();
            play.Do("tap YesButton", "alert Agree", "tap NextButton");
            Assert.Equal("Academy_LevelSelect", Active);

            play = play.Restart();
            // Without an instructor chosen, the next run opens the instructor scene again, and
            // this time Next leads to the Menu.
            Assert.Equal("InstructorScene", Active);
            play.Do("tap NextButton");
            Assert.Equal("Menu", Active);

            SceneManager.LoadScene("InstructorScene");
            play.Do("wait 0.1", "tap NextButton");
            // Opened from anywhere else, Next leads to Settings.
            Assert.Equal("Settings", Active);
        }
    }
}
