/*
 * Tests that play the rules levels one by one. Each starts through InLevel, which picks the world
 * and level as the level select does, resets the constants a previous level could leave behind,
 * loads the scene and waits out the intro. A test then drives with timed holds, taps and drags and
 * checks the HUD penalty panel, the coin balance, RALVENIXGameConstants counters,
 * GamePlayManager's state and the active scene. Penalties turns a sequence of drive steps into the
 * list of penalties the HUD showed.
 */
using System.Collections.Generic;
using System.Linq;
using GameFramework.GameStructure;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static GamePlayManager.AllGameStates;

namespace Game.Tests
{
    // The rules course (host/Scenes/RulesCourse.cs, PedestriansCourse.cs): each group driven through its level.
    public class RulesTests
    {
        static GamePlayManager Gm { get { return GamePlayManager.gameManager; } }
        static string Active { get { return SceneManager.GetActiveScene().name; } }
        static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
        /// <summary>
        /// Compares the full path hash of layer 0's current state with "Base Layer." plus the given
        /// state name, so it is true only once the animator is in that state.
        /// </summary>
        static bool Playing(string name, string state) { return Find<Animator>(name).GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer." + state); }

        // Level N of the mode chosen (as the level select does) and loaded, its intro over; the car moved to z if given.
        static Play InLevel(GameMode mode, int level, float z = 0)
        {
            var play = new Play();
            var gm = GameManager.Instance;
            // The world is found from the mode's enum value plus one.
            gm.Worlds.Selected = gm.Worlds.GetItem((int)mode + 1);
            // Level numbers are global across worlds: with a world whose Min is 11, level 2 is
            // GetItem(12).
            gm.Levels.Selected = gm.Levels.GetItem(gm.WorldLevelNumbers[(int)mode].Min + level - 1);
            RALVENIXGameConstants.gameMode = mode;
            // The default car, revive off, and what the last level's end left.
            RALVENIXGameConstants.CurrentCar = "Sedan";
            GameConstants.isReviveOn = false;
            RALVENIXGameConstants.noOfRulesNotFollowed = 0;
            RALVENIXGameConstants.isDoubleFine = false;
            // The scene name comes from the enum's name, e.g. "Academy_Level_2".
            SceneManager.LoadScene(mode + "_Level_" + level);
            // Two seconds lets the level's intro finish before any input.
            play.Do("wait 2");
            // Only z is taken from the caller; x is 0 and the height is 0.55. A z of 0 means the
            // car stays at its spawn.
            if (z != 0) Gm.myCar.transform.position = new Vector3(0, 0.55f, z);
            return play;
        }

        // The HUD's penalty ("-10 Reason") after each step of the drive, each new one once.
        static List<string> Penalties(Play play, params string[] steps)
        {
            var seen = new List<string>();
            foreach (var step in steps)
            {
                // A step may join several commands with '|', all run in one Do; the panel is read
                // only after the whole step.
                play.Do(step.Split('|'));
                // Null while the panel is hidden; otherwise the amount and reason joined by a
                // space, e.g. "-10 No Parking!".
                var shown = UIManager.ui.rewardPenaltyPanel.activeSelf ? UIManager.ui.rewardPenaltyAmount.text + " " + UIManager.ui.rewardPenaltyReason.text : null;
                // Compared only with the last entry, so a penalty still shown across steps is
                // counted once, but one that returns after a different penalty is recorded again.
                if (shown != null && shown != seen.LastOrDefault()) seen.Add(shown);
            }
            return seen;
        }

        [Fact]
        public void SpeedRulesChargeTooSlowOutOfTheBandOverTheLimitsAndDoubleInTheDoubleFineZone()
        {
            var play = InLevel(GameMode.Academy, 2);
            // Accelerator held, then twelve half-second waits: six seconds of driving, each one
            // sampled.
            var seen = Penalties(play, Enumerable.Repeat("wait 0.5", 12).Prepend("hold Accelerator").ToArray());
            Assert.Equal(new[] { "-10 Maintain the speed limit!", "-10 Keep within the speed limits!", "-20 BRIDGE SPEED LIMIT 50!", "-10 Maintain the minimum day speed limit!" }, seen);
            // 10 + 10 + 20 + 10 = 50, so the balance is -50; totallevelCoinsDeducted keeps the
            // same total as a positive number.
            Assert.Equal(-50, ScoreManager.GetCoinBalance());
            Assert.Equal(50, RALVENIXGameConstants.totallevelCoinsDeducted);
            Assert.Equal(4, RALVENIXGameConstants.noOfRulesNotFollowed);
        }

        // Onto the bridge at 36 km/h and rolling off it: kept, not charged; with the headlights on the night limit applies.
        // Over the bridge too fast and backing off it: charged once.
        [Fact]
        public void ASpeedKeptIsNotChargedHeadlightsBringTheNightLimitAndTheBridgeChargesOncePerPass()
        {
            var play = InLevel(GameMode.Academy, 2, 36);
            // With the headlights tapped on, the only charge is the night minimum, not the day
            // one.
            Assert.Equal(new[] { "-10 Maintain the minimum night speed limit!" }, Penalties(play, "tap Headlights", "hold Accelerator|wait 2|release Accelerator", "wait 5"));
            Assert.Equal(1, RALVENIXGameConstants.noOfRulesNotFollowed);

            play = InLevel(GameMode.Academy, 2, 36);
            // Forward for 3.5 seconds, then the brake is held twice, for 2 and then 5.5 seconds,
            // which carries the car back off the bridge.
            play.Do("hold Accelerator", "wait 3.5", "release Accelerator", "hold Brake", "wait 2", "release Brake", "hold Brake", "wait 5.5", "release Brake");
            // Back below z 39, behind where this drive started (z 36 plus the height of the bridge
            // is not needed to check).
            Assert.True(Gm.myCar.transform.position.z < 39);
            Assert.Equal(-30, ScoreManager.GetCoinBalance());
            // Two rules and -30 in all: backing back over the bridge adds no second bridge charge.
            Assert.Equal(2, RALVENIXGameConstants.noOfRulesNotFollowed);
        }

        [Fact]
        public void SignsChargeTheirRuleOnceTheSignalGoesDarkAndAOneWayStreetEnteredRightIsNotCharged()
        {
            var play = InLevel(GameMode.Academy, 3);
            // Three opening steps drive for about 2.8 seconds and then release the accelerator;
            // thirteen one-second waits follow, each sampled for a new penalty.
            var seen = Penalties(play, new[] { "hold Accelerator|wait 1", "wait 1", "wait 0.8|release Accelerator" }.Concat(Enumerable.Repeat("wait 1", 13)).ToArray());
            Assert.Equal(new[] { "This is a Bikelane!", "Central lane restrictions not followed!", "Overtaking not allowed on this road!",
                "U-Turn not allowed here!", "Turn only lane not followed!", "Center Lane only!", "Keep right not followed!", "Turn restrictions not followed!",
                "Road Sign not followed!", "No Left Turn Across Tracks!", "Don't Drive on Tracks!", "Signal not followed!" }.Select(r => "-10 " + r), seen);
            Assert.Equal(12, RALVENIXGameConstants.noOfRulesNotFollowed);
            // GameObject.Find returns only active objects, so these two have been turned off,
            // while the red-light camera and the one-way street are still active.
            Assert.Null(GameObject.Find("TrafficSignal"));
            Assert.Null(GameObject.Find("StopSign"));
            Assert.NotNull(GameObject.Find("RedLightCamera"));
            // No one-way penalty appears in the list above.
            Assert.NotNull(GameObject.Find("OneWayStreet"));
        }

        // A level crossing ends the level at once: Academy offers the revive, Extreme goes straight to the result.
        [Theory]
        [InlineData(GameMode.Academy, 3, 118, "Academy_Level_3")]
        [InlineData(GameMode.Extreme, 1, 108, "GameOver")]
        public void DrivingOntoTheTracksEndsTheLevelAtOnceAndExtremeOffersNoRevive(GameMode mode, int level, float z, string scene)
        {
            // Placed just before the tracks: z 118 in Academy level 3 and z 108 in Extreme level
            // 1.
            var play = InLevel(mode, level, z);
            play.Do("hold Accelerator", "wait 2");
            Assert.Equal(scene, Active);
            // Academy stays in the level scene in the REVIVE state, while Extreme has already
            // loaded GameOver.
            if (mode == GameMode.Academy) Assert.Equal(REVIVE, Gm.currentGameState);
        }

        [Fact]
        public void LaneRulesChargeWarnAndTheRestrictedGateDamagesTheCar()
        {
            var play = InLevel(GameMode.Academy, 4);
            play.Do("hold Accelerator", "wait 3");
            // The wrong-side warning appears, the double line is turned off, and one 10-coin
            // charge has been made.
            Assert.Equal("YOU ARE ON THE WRONG SIDE OF THE ROAD!", UIManager.ui.notificationText.text);
            Assert.Null(GameObject.Find("DoubleLine"));
            Assert.Equal(-10, ScoreManager.GetCoinBalance());
            // The list starts empty here, so the earlier wrong-side charge is not in it.
            var seen = Penalties(play, "wait 0.7|release Accelerator|hold Brake|wait 0.5", "wait 1.5|release Brake|wait 3",
                "hold Accelerator|wait 2.3|release Accelerator|hold Brake|wait 1.5|release Brake", "wait 2.5");
            Assert.Equal(new[] { "-10 Maintain HOVL", "-10 No Parking!", "-10 MAINTAIN DISTANCE FROM THE Truck!" }, seen);
            Assert.Equal(-50, ScoreManager.GetCoinBalance());

            play.Do("hold Accelerator", "wait 2.5");
            // Reaching the restricted access road warns the driver and turns the road off.
            Assert.Equal("RESTRICTED AREA! NO ENTRY BEYOND THIS POINT.", UIManager.ui.notificationText.text);
            Assert.Null(GameObject.Find("AccessRoad"));
            play.Do("wait 0.5", "release Accelerator", "hold Brake", "wait 2", "release Brake", "wait 3");
            // int.Parse throws unless the label is a whole number; the range shows a countdown is
            // running.
            Assert.InRange(int.Parse(Find<UnityEngine.UI.Text>("TimeRemaining").text), 1, 9);
            // Standing in the loading zone for 5.5 seconds draws the charge.
            Assert.Equal(new[] { "-10 Loading Zone!" }, Penalties(play, "wait 5.5"));
            play.Do("hold Accelerator", "wait 3");
            Assert.Equal("That Area Is Restricted.Sorry", UIManager.ui.notificationText.text);
            // Driving on into the restricted area damages the car without destroying it.
            Assert.InRange(Gm.currentDamage, 1, 99);
        }

        [Fact]
        public void CourtesyZonesChargeLingeringTheBikeWaitsAndTheGatesOpenForTheCar()
        {
            var play = InLevel(GameMode.Extreme, 1);
            // Marked authorized so the gates later open for this car.
            Gm.curCar.isAutorizedVehicle = true;
            play.Do("hold Accelerator", "wait 1.5", "tap LeftIndicator", "wait 0.1");
            Assert.Equal("USE YOUR INDICATORS BEFORE YOU TURN!", UIManager.ui.notificationText.text);
            // The indicator tap both completes the blinker tutorial and starts the left blinker.
            Assert.True(BlinkerReward.blinkerTutorialComplete && Find<BlinkerReward>("BlinkerReward").leftBlinkerStarted);
            var seen = Penalties(play, "wait 1.8|release Accelerator|hold Brake|wait 1.8|release Brake|wait 3",
                "hold Accelerator|wait 1.6|release Accelerator|hold Brake|wait 1|release Brake|wait 3");
            Assert.Equal(new[] { "-10 Keep the fire house exit clear!", "-10 Give way to the emergency vehicles!" }, seen);
            // Two charges of 10 each.
            Assert.Equal(-20, ScoreManager.GetCoinBalance());

            var bike = Find<MoveForward>("Bike");
            play.Do("hold Accelerator", "wait 1.7");
            // The bike is held while the car passes and set moving again a second later.
            Assert.False(bike.enabled);
            play.Do("wait 1");
            Assert.True(bike.enabled);
            Assert.Null(GameObject.Find("ExitPass"));
            // The exit pass is gone and both barriers are playing their stopper animations.
            Assert.True(Playing("ExitBarrier", "Exit_Stoper_Animation") && Playing("EntryBarrier", "Entry_Stoper_Animation"));
            play.Do("release Accelerator", "wait 2");
            // After two more seconds the entry barrier is idle and both gates are opening.
            Assert.True(Playing("EntryBarrier", "idel2") && Playing("GateLeft", "openleft") && Playing("GateRight", "openright"));
            Assert.Equal(new Vector3(4, 0, 100), GameObject.Find("AuthorizedSpot").transform.localPosition);
            play.Do("wait 0.5", "hold Brake", "wait 2");
            // CityBlock2 has been loaded while the level is still in play.
            Assert.True(SceneManager.GetSceneByName("CityBlock2").isLoaded);
            Assert.Equal(INGAME, Gm.currentGameState);
        }

        [Fact]
        public void BrakeFailureSlowsTimeThenTakesTheBrakeAndTheCarWinsByRollingToAStopAmidTheHazards()
        {
            var play = InLevel(GameMode.Extreme, 2);
            play.Do("hold Accelerator", "wait 1.6");
            // The brake failure first slows time to 1%, and after four more seconds pauses it
            // fully.
            Assert.Equal(0.01f, Time.timeScale);
            play.Do("wait 4");
            Assert.Equal(0f, Time.timeScale);
            play.Do("tap OkButton", "wait 0.5", "release Accelerator", "wait 4.5");
            // OK on the dialog resumes normal time, and the brake button stays disabled
            // afterwards.
            Assert.Equal(1f, Time.timeScale);
            Assert.False(UIManager.ui.brakeButton.interactable);
            // The hazards are animating and the detour sign is present.
            Assert.True(new[] { "FallingRocks", "Flagger", "Bridge" }.All(a => Find<Animator>(a).enabled));
            Assert.NotNull(GameObject.Find("DetourSign"));
            play.Do("wait 1.5");
            Assert.False(Find<MeshRenderer>("Cone").enabled);
            play.Do("wait 2");
            // The camera stops following, then three seconds later the level is won and the
            // interim screen loads.
            Assert.True(CarCameras.instance.stopCameraUpdate);
            play.Do("wait 3");
            Assert.True(RALVENIXGameConstants.Level_win_lose);
            Assert.Equal("InterimScreen", Active);
        }

        // Run the red light and park in spot 1 before the racer: it stops at the car; the oncoming car waits while the car is
        // in front of it and drives on once let go, and the cross traffic goes when its signal turns. Dawdle, and the racer
        // takes the spot: lost.
        [Fact]
        public void TrafficStopsForTheCarAndTheSignalsAndAnAICarTakingTheSpotFirstLosesTheLevel()
        {
            var play = InLevel(GameMode.Extreme, 3);
            // Running the red light and parking in the first spot draws a single charge.
            Assert.Equal(new[] { "-10 Don't break the traffic signal!" }, Penalties(play, "hold Accelerator|wait 3|release Accelerator|hold Brake|wait 2|release Brake|wait 1"));
            Assert.Equal(1, RALVENIXGameConstants.noOfRulesNotFollowed);
            // Spot 1 is gone once the car has taken it.
            Assert.Null(GameObject.Find("ParkingSpot1"));
            var cross = Find<SAICSmartAICar>("CrossCar");
            // Cross traffic is disabled until its signal turns.
            Assert.False(cross.enabled);
            play.Do("wait 5");
            Assert.Equal(0f, Find<minimalMove>("RacerCar").speed);
            // The racer stops at the car and its AI rotation is frozen.
            Assert.True(AiBehave.stopRotation);
            play.Do("wait 13");
            Assert.True(cross.enabled);
            // After thirteen more seconds the cross car moves, the oncoming car is held, and the
            // level is still in play.
            Assert.False(Find<TSSimpleCar>("OncomingCar").enabled);
            Assert.Equal(INGAME, Gm.currentGameState);

            // Backed out of its sensor, the oncoming car drives on down its lane; one driven into it crashes (one hit in Extreme).
            play.Do("hold Brake", "wait 3", "release Brake", "hold Accelerator", "wait 1.5", "release Accelerator", "hold Brake", "wait 0.5", "release Brake");
            var oncoming = GameObject.Find("OncomingCar").transform.position;
            Assert.True(Find<TSSimpleCar>("OncomingCar").enabled);
            // x and y unchanged while z has moved into 20 to 40, so the car drove straight on in
            // its lane.
            Assert.Equal(new[] { 3.5f, 0.7f }, new[] { oncoming.x, oncoming.y });
            Assert.InRange(oncoming.z, 20f, 40f);
            // The steering wheel is dragged while accelerating, turning the car into the oncoming
            // car; one crash ends an Extreme level.
            play.Do("hold SteeringWheel", "drag SteeringWheel 60 0", "hold Accelerator", "wait 1", "release SteeringWheel", "wait 2");
            Assert.Equal("GameOver", Active);

            play = InLevel(GameMode.Extreme, 3);
            // Braking for a second and then waiting ten lets the racer take the spot first, which
            // loses the level.
            play.Do("hold Accelerator", "wait 1", "release Accelerator", "hold Brake", "wait 1", "release Brake", "wait 10");
            Assert.Equal("GameOver", Active);
        }

        [Fact]
        public void APedestrianCrossesAndStopsOnTheKerbAndHittingAWalkerEndsTheLevel()
        {
            var play = InLevel(GameMode.Extreme, 4);
            // The one who crosses, and a walker spawned on each path.
            Assert.Equal(3, Object.FindObjectsOfType<SmartPedestrian>().Length);
            // Drive, brake to a stop and wait nine seconds while the pedestrian crosses.
            play.Do("hold Accelerator", "wait 2.6", "release Accelerator", "hold Brake", "wait 1.5", "release Brake", "wait 9");
            var crosser = Object.FindObjectOfType<PedestrianRoadSign>();
            Assert.False(crosser.GetComponent<MoveForward>().enabled);
            // The crosser has stopped walking and stands on the far kerb, x between 5 and 7.
            Assert.InRange(crosser.transform.position.x, 5, 7);
            play.Do("hold Accelerator", "wait 5");
            Assert.True(RALVENIXGameConstants.gameOverByPedestrian);
            // Driving on for five seconds hits a walker, which sets the pedestrian flag and shows
            // the lose message.
            Assert.Contains("LosePanel/Message: text \"OUCH! YOU HIT A PEDESTRIAN.\"", play.Do("show"));
        }
    }
}
