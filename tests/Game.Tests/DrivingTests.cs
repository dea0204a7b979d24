/*
 * Plays gameplay levels end to end through a Play session, which runs scripted commands such as
 * "hold", "tap", "wait" and "show" and returns a text dump of the screen. Each test selects a
 * world and level the way the level select does, loads the level's scene, and then checks the
 * GamePlayManager, the static RALVENIXGameConstants values and the active scene name. The command
 * arrays are timed routes: their waits assume the car starts in the level's start slot, and
 * ToSpot2 assumes ToSpot1 has just run. Statics such as the transmission flag persist across
 * tests, so a test that changes one sets it back.
 */
using GameFramework.GameStructure;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static GamePlayManager.AllGameStates;

namespace Game.Tests
{
    public class DrivingTests
    {
        /// <summary>
        /// Reads the static field on every access instead of keeping a copy, so each assertion sees
        /// whatever GamePlayManager.gameManager is at that moment.
        /// </summary>
        static GamePlayManager Gm { get { return GamePlayManager.gameManager; } }

        // Level N of the mode chosen (as the level select does) and loaded; its intro over, the HUD and its controls are up.
        static Play InLevel(int level = 1, GameMode mode = GameMode.Academy, string car = null)
        {
            // A fresh Play for every level, so no test can continue another test's session through
            // this helper.
            var play = new Play();
            var gm = GameManager.Instance;
            // World items are the mode's enum value plus one; a mode whose value is 0 selects
            // world item 1.
            gm.Worlds.Selected = gm.Worlds.GetItem((int)mode + 1);
            // Level items are numbered across all worlds, so the mode's first number is offset by
            // level - 1; with Min 1, level 3 selects item 3.
            gm.Levels.Selected = gm.Levels.GetItem(gm.WorldLevelNumbers[(int)mode].Min + level - 1);
            RALVENIXGameConstants.gameMode = mode;
            // With no car given, the static keeps whatever car an earlier step left in it.
            if (car != null) RALVENIXGameConstants.CurrentCar = car;
            // Scene names are built from the enum's name, e.g. Academy_Level_1.
            SceneManager.LoadScene(mode + "_Level_" + level);
            // If the intro ran longer than this wait, every caller would send its commands before
            // the controls exist.
            play.Do("wait 4");
            return play;
        }

        // From the start slot into the first spot, then through the checkpoint into the last one, stopping in each.
        static readonly string[] ToSpot1 = { "hold Accelerator", "wait 3", "release Accelerator", "hold Brake", "wait 2", "release Brake", "wait 1" };
        /// <summary>
        /// One second more throttle than ToSpot1, for the extra road through the checkpoint. It
        /// starts from the first spot, so it must come right after ToSpot1.
        /// </summary>
        static readonly string[] ToSpot2 = { "hold Accelerator", "wait 4", "release Accelerator", "hold Brake", "wait 2", "release Brake", "wait 1" };
        // Full throttle into the barrier beyond the last spot.
        static readonly string[] Crash = { "hold Accelerator", "wait 8", "release Accelerator" };

        /// <summary>
        /// The second row shows the fallback: an unknown car name spawns the Sedan, with top speed
        /// 120 and health 100.
        /// </summary>
        [Theory]
        [InlineData("Hatchback", "Hatchback", 110, 90)]
        [InlineData("NoSuchCar", "Sedan", 120, 100)]
        public void StartingALevelSpawnsTheCarAtTheStartSlotAndPlayBeginsAtTheFirstTouch(string car, string spawned, float speed, int health)
        {
            var play = InLevel(car: car);
            // Instantiated prefabs carry Unity's "(Clone)" suffix on their name.
            Assert.Equal(spawned + "(Clone)", Gm.myCar.name);
            // Height 0.55 and z 0 are the start slot; the last argument compares to 3 decimal
            // places.
            Assert.Equal(0.55f, Gm.myCar.transform.position.y, 3);
            Assert.Equal(0f, Gm.myCar.transform.position.z, 3);
            Assert.Equal(speed, Gm.myCar.maxSpeed);
            // Damage starts at the car's full health, not at zero.
            Assert.Equal(health, Gm.currentDamage);
            var screen = play.Do("show");
            // Carriage returns are removed so the multi-line expectation matches whatever line
            // endings the dump uses.
            Assert.Contains("scene Rules: Rules\nscene Peds: Peds\nscene HUD: HUD", screen.Replace("\r", ""));
            Assert.Contains("HUD/Health: fill 1", screen);
            // Play stays in WAITING until the first pedal press.
            Assert.Equal(WAITING, Gm.currentGameState);
            play.Do("hold Accelerator");
            Assert.Equal(INGAME, Gm.currentGameState);
        }

        [Fact]
        public void PedalsGearsIndicatorsAndHeadlights()
        {
            var play = InLevel();
            // Three seconds of throttle from rest reads 55 KM/H.
            Assert.Contains("HUD/Speed: text \"55 KM/H\"", play.Do("hold Accelerator", "wait 3", "show"));
            play.Do("release Accelerator", "hold Brake", "wait 2", "release Brake");
            Assert.Equal(0f, Gm.myCar.speed);
            // Braking to a stop does not by itself engage reverse.
            Assert.False(Gm.myCar.reverseGearActive);
            play.Do("hold Brake", "wait 1");
            // Holding the brake once stopped engages reverse. A negative dot product of velocity
            // and forward means the car rolls backward.
            Assert.True(Gm.myCar.reverseGearActive && Vector3.Dot(Gm.myCarRigidbody.velocity, Gm.myCar.transform.forward) < 0);
            play.Do("release Brake", "hold Accelerator", "wait 0.1");
            Assert.False(Gm.myCar.reverseGearActive);

            // The manual gearbox: the gear button picks reverse and the accelerator drives that way.
            RALVENIXGameConstants.IsManualTransmission = true;
            // Called after the static changes so the HUD takes up the manual gearbox before the
            // Gear button is tapped.
            UIManager.ui.UpdateDrive();
            // The car is stopped first, then one Gear tap selects reverse.
            play.Do("release Accelerator", "hold Brake", "wait 3", "release Brake", "tap Gear", "hold Accelerator", "wait 1");
            Assert.True(Vector3.Dot(Gm.myCarRigidbody.velocity, Gm.myCar.transform.forward) < 0);
            Assert.Contains("OnScreenUI/Gear/Text: text \"R\"", play.Do("show"));
            // Reset because the static outlives this test.
            RALVENIXGameConstants.IsManualTransmission = false;

            // Left is tapped after right, so the check below shows the indicators are exclusive.
            play.Do("tap RightIndicator", "tap LeftIndicator", "tap Headlights");
            Assert.True(Gm.myCar.isLeftBlinkerOn && !Gm.myCar.isRightBlinkerOn && Gm.curCar.leftBlinkers.activeSelf && !Gm.curCar.rightBlinkers.activeSelf);
            Assert.True(Gm.headlightsON && Gm.curCar.headlights.activeSelf);
        }

        /// <summary>
        /// Each row's expected steer after one second of input: 0.5 for the wheel drag and for tilt
        /// 0.5, and 0.42 for the touch button.
        /// </summary>
        [Theory]
        [InlineData(ControlType.STEERING, "hold SteeringWheel|drag SteeringWheel 100 0", 0.5f)]
        [InlineData(ControlType.TOUCHBUTTONS, "hold SteerRight", 0.42f)]
        [InlineData(ControlType.TILTACCELEROMETER, "tilt 0.5", 0.5f)]
        public void SteeringFollowsTheControlTypeAndTurnsTheWheelModel(ControlType type, string commands, float steer)
        {
            var play = InLevel();
            RALVENIXGameConstants.CurrentControlType = type;
            UIManager.ui.UpdateDrive();
            play.Do("hold Accelerator");
            // A row holds several commands joined by '|', and they run as one sequence, so the
            // wheel is held before it is dragged.
            play.Do(commands.Split('|'));
            play.Do("wait 1");
            Assert.Equal(steer, Gm.myCar.steer, 2);
            // The wheel model turns 200 degrees per unit of steer, the opposite way: steer 0.5
            // gives -100. DeltaAngle first maps the 0–360 Euler angle into -180..180.
            Assert.Equal(-steer * 200f, Mathf.DeltaAngle(0, Gm.curCar.steeringWheel.localEulerAngles.z), 0);
            // A heading between 1 and 90 degrees means the car has turned right.
            Assert.InRange(Gm.myCar.transform.eulerAngles.y, 1f, 90f);
        }

        [Fact]
        public void ASpotCountsOnlyWhenTheCarStopsInItAfterTheSpotBefore()
        {
            var play = InLevel();
            play.Do("hold Accelerator", "wait 0.5");
            // Reporting spot 1 parked before spot 0 must not count, so both spots stay enabled. A
            // false report for spot 0 does not disable it either.
            Gm.Parked(1, "", true);
            Gm.Parked(0, "", false);
            Assert.True(Gm.allParkings[0].enabled && Gm.allParkings[1].enabled);

            play.Do("release Accelerator", "hold Brake", "wait 1", "release Brake");
            // The route's dump is joined with a fresh one, so the message is found whether it
            // showed during the drive or after.
            var screen = play.Do(ToSpot1) + play.Do("show");
            // A used spot is both disabled and hidden.
            Assert.False(Gm.allParkings[0].enabled || Gm.allParkings[0].gameObject.activeSelf);
            Assert.True(Gm.allParkings[1].gameObject.activeSelf);
            Assert.Same(Gm.allParkings[1].gameObject, Gm.currentParkingspot);
            // The guide arrow has moved on to (0, 5, 60) for the next spot.
            Assert.Equal(new Vector3(0, 5, 60), Gm.arrow.position);
            Assert.Contains("HUD/Notification/Message: text \"WELL PARKED! NOW DRIVE THROUGH THE CHECKPOINT.\"", screen);
        }

        // A reverse-only spot turned to 270 takes a car heading north (0 is 90 above 270 once the headings wrap), and a
        // last spot that is an end checkpoint, held by the stopped car, reports its park once.
        [Fact]
        public void AReverseOnlySpotCountsAcross360AndAnEndCheckpointReportsOnce()
        {
            var play = InLevel();
            // Leaves the car stopped in spot 0, heading north, for the reverse-only check below.
            play.Do("hold Accelerator", "wait 0.5", "release Accelerator", "hold Brake", "wait 1", "release Brake");
            var spot = Gm.allParkings[0];
            spot.reverseDirection = true;
            spot.transform.eulerAngles = new Vector3(0, 270, 0);
            // Runs the park check at once with the turned spot; a counted park shows as the spot
            // disabling itself.
            spot.SingleColliderPark();
            Assert.False(spot.enabled);

            var end = Gm.allParkings[2];
            // Spot 2 becomes an end checkpoint needing one check, and is shown.
            end._checkpoint = end.isEndSpot = true;
            end.checks = 1;
            end.gameObject.SetActive(true);
            int parked = 0;
            // Counts every VehicleParked invocation, so a repeated report fails the assertion.
            end.VehicleParked.AddListener(() => parked++);
            play.Do("wait 0.1");
            // fullParked is started by hand while the car sits still. After a second it must have
            // reported exactly once, not once per frame.
            end.StartCoroutine(end.fullParked());
            play.Do("wait 1");
            Assert.Equal(1, parked);
        }

        [Fact]
        public void TheLastSpotWinsTheLevelWithTheStarsCoinsAndXpOfTheRules()
        {
            var play = InLevel();
            play.Do(ToSpot1);
            play.Do(ToSpot2);
            // True here marks a win.
            Assert.True(RALVENIXGameConstants.Level_win_lose);
            Assert.Equal(3, RALVENIXGameConstants.currentStarCount);
            // No rules missed: 3 stars pay 150 coins, and all of them reach the saved balance.
            Assert.Equal(150, RALVENIXGameConstants.rewardedCoinsEarned);
            Assert.Equal(150, ScoreManager.GetCoinBalance());
            Assert.Equal(0.3f, RALVENIXGameConstants.XPEarned, 3);
            // The first level item is completed and the next one unlocked.
            Assert.True(GameManager.Instance.Levels.GetItem(1).IsCompleted && GameManager.Instance.Levels.GetItem(2).IsUnlocked);
            Assert.Equal("InterimScreen", SceneManager.GetActiveScene().name);
        }

        // Stars from the share of the level's rules followed (level 1 has 2, level 3 has 3), coins for the stars, and the
        // level's multiplier bonus on them (1.2 on level 3).
        [Theory]
        [InlineData(1, 0, 3, 150, 0)]
        [InlineData(1, 1, 1, 50, 0)]
        [InlineData(3, 1, 2, 120, 24)]
        public void StarsAndCoinsFollowTheRulesKept(int level, int missed, int stars, int coins, int bonus)
        {
            // Level 3 is the one with a multiplier in the rows; the others use level 1.
            var play = InLevel(level);
            play.Do("tap PauseButton", "key Escape");
            // Set directly instead of breaking rules on the road. With 1 of level 1's 2 rules
            // missed, the level earns 1 star.
            RALVENIXGameConstants.noOfRulesNotFollowed = missed;
            // Forces the win; the results are read after a 0.1 s wait.
            Gm.WinTheGame();
            play.Do("wait 0.1");
            Assert.Equal(stars, RALVENIXGameConstants.currentStarCount);
            Assert.Equal(coins, RALVENIXGameConstants.rewardedCoinsEarned);
            // The bonus is the multiplier's extra on the coins: 120 × 1.2 − 120 = 24. The balance
            // gets both, 144.
            Assert.Equal(bonus, RALVENIXGameConstants.ExtraEarnings);
            Assert.Equal(coins + bonus, ScoreManager.GetCoinBalance());
        }

        [Fact]
        public void ACrashTakesHealthAndTheReviveOfferRevivesOnceThenTheLevelIsLost()
        {
            var play = InLevel();
            // Full throttle into the barrier empties the health, and the revive offer appears
            // instead of an immediate loss.
            Assert.Contains("HUD/RevivePopUp/Panel/WatchVideo: button", play.Do(Crash) + play.Do("show"));
            Assert.Equal(REVIVE, Gm.currentGameState);
            // Watching the video restores full health, resumes play and counts one revive.
            Assert.Contains("HUD/Health: fill 1", play.Do("tap WatchVideo", "wait 0.5", "show"));
            Assert.Equal(INGAME, Gm.currentGameState);
            Assert.Equal(1, RALVENIXGameConstants.reviveVideoWatched);

            // Back up and hit the barrier again, slower: part of the health goes.
            play.Do("hold Brake", "wait 2", "release Brake", "hold Accelerator", "wait 6", "release Accelerator");
            // A slower hit takes only part of the health, leaving the bar between 10% and 90%.
            Assert.InRange(UIManager.ui.healthBar.fillAmount, 0.1f, 0.9f);
            // Forcing GAMELOSE directly moves to GameOver within 0.1 s.
            Gm.currentGameState = GAMELOSE;
            play.Do("wait 0.1");
            Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
        }

        [Theory]
        [InlineData(GameMode.Academy, "tap NoThanks")]
        [InlineData(GameMode.Academy, "wait 6")]
        [InlineData(GameMode.Extreme, "wait 0.1")]
        public void DecliningOrLettingTheCountRunOutOrOneHitInExtremeLosesTheLevel(GameMode mode, string then)
        {
            // Academy rows end the revive offer by declining it or by waiting 6 s for its count to
            // run out. In Extreme, the crash alone is enough.
            var play = InLevel(mode: mode);
            // A rule broken on the way: the next try does not inherit it.
            RALVENIXGameConstants.noOfRulesNotFollowed = 1;
            play.Do(Crash);
            play.Do(then, "wait 0.1");
            Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
            Assert.False(RALVENIXGameConstants.Level_win_lose);
            // Losing clears the broken-rule count.
            Assert.Equal(0, RALVENIXGameConstants.noOfRulesNotFollowed);
        }

        [Fact]
        public void RunningOutOfTimeLosesTheLevelWithNoReviveOffer()
        {
            var play = InLevel();
            // Set true first, so the check at the end shows that the time-up path clears it.
            RALVENIXGameConstants.Level_win_lose = true;
            // A press and release leaves WAITING and starts the clock without driving far.
            play.Do("hold Accelerator", "release Accelerator");
            // The limit is cut to 1 s after play has started, so the 2 s wait runs past it.
            Gm.maxTimeInSeconds = 1;
            play.Do("wait 2");
            Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
            Assert.Equal("Time Up", GameData.reasonToLose);
            Assert.False(RALVENIXGameConstants.Level_win_lose);
        }

        [Fact]
        public void PauseAndBackStopAndResumePlayAndLosingFocusReleasesThePedals()
        {
            var play = InLevel();
            var screen = play.Do("hold Accelerator", "wait 1", "tap PauseButton", "show");
            // Pausing sets timeScale to 0 and hides the on-screen pedals.
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("Pause/PausePanel/Resume: button", screen);
            Assert.DoesNotContain("OnScreenUI/Accelerator: text", screen);

            // Escape on the open pause panel resumes the game.
            screen = play.Do("key Escape", "show");
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain("PausePanel/Resume", screen);
            Assert.Contains("OnScreenUI/Accelerator: text", screen);
            // Escape during play opens the pause.
            play.Do("key Escape");
            Assert.True(Pause.inPause && Time.timeScale == 0f);
            play.Do("tap Resume");

            play.Do("hold Accelerator", "wait 1");
            float speed = Gm.myCar.speed;
            // Losing focus is simulated by broadcasting OnApplicationFocus(false). It lets go of
            // the held accelerator, so the speed falls.
            Engine.Broadcast("OnApplicationFocus", false);
            play.Do("wait 1");
            Assert.True(Gm.myCar.speed < speed);
        }
    }
}
