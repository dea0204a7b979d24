/*
 * Tests the Open_World free-drive levels and the two Academy variants made by
 * TimeTrialLevelBuilder and PassengerLevelBuilder. Free drive spreads stars that pay coins and has
 * a rain zone. The time trial hands the player from car to car at each spot, and the passenger
 * level has people board and leave a bus. InLevel accepts an existing Play, so a test (and
 * CameraTests) can load a second level in the same session. Leg is the timed route between
 * consecutive spots or stops. Assertions read GamePlayManager state, objects found in the scene
 * and the screen dump returned by Play.Do.
 */
using System.Linq;
using GameFramework.GameStructure;
using Host.Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class FreeDriveTests
    {
        /// <summary>
        /// Reads the static field on every access, so it follows the manager of each newly loaded
        /// level.
        /// </summary>
        static GamePlayManager Gm { get { return GamePlayManager.gameManager; } }

        // Level N of the mode, chosen as the level select does, loaded and past its intro.
        internal static Play InLevel(GameMode mode, int level, Play play = null)
        {
            // A Play passed in is reused; otherwise a new session starts.
            play = play ?? new Play();
            var gm = GameManager.Instance;
            // Same world and level numbering as the level select: world item mode + 1, and level
            // item the mode's Min + level - 1.
            gm.Worlds.Selected = gm.Worlds.GetItem((int)mode + 1);
            gm.Levels.Selected = gm.Levels.GetItem(gm.WorldLevelNumbers[(int)mode].Min + level - 1);
            RALVENIXGameConstants.gameMode = mode;
            // Scene name built from the enum name, e.g. Open_World_Level_1.
            SceneManager.LoadScene(mode + "_Level_" + level);
            play.Do("wait 4");
            return play;
        }

        // About 30 m on and stopped: the distance between the spots of the time trial and the bus stops.
        internal static readonly string[] Leg = { "hold Accelerator", "wait 2.8", "release Accelerator", "hold Brake", "wait 2" };

        /// <summary>
        /// Searched afresh on each read, so collected or expired stars drop out of the count.
        /// </summary>
        static StarObj[] Stars { get { return Object.FindObjectsOfType<StarObj>(); } }

        [Fact]
        public void FreeDriveSpreadsStarsAheadOfTheCarAndEachPaysItsCoins()
        {
            var play = InLevel(GameMode.Open_World, 1);
            // Free drive has no parking spot to aim at.
            Assert.Null(Gm.currentParkingspot);
            int balance = ScoreManager.GetCoinBalance(), earned = RALVENIXGameConstants.CoinsEarned;
            // By 7 s one star has appeared, at z 20, 40 or 60 ahead of the start.
            play.Do("wait 7");
            var star = Stars.Single();
            Assert.True(star.myStar.activeSelf);
            Assert.Contains(star.transform.position.z, new[] { 20f, 40f, 60f });

            // Five seconds of throttle carries the car through the star.
            var screen = play.Do("hold Accelerator", "wait 5", "show");
            int paid = Gm.totalFreeDriveCoinsEarned;
            Assert.Empty(Stars);
            Assert.Equal(1, Gm.starCollectedInFreeDrive);
            // The amount paid lies from freeDriveStartCoins up to one less than freeDriveEndCoins.
            Assert.InRange(paid, RALVENIXGameConstants.freeDriveStartCoins, RALVENIXGameConstants.freeDriveEndCoins - 1);
            // The same amount goes to the saved balance, to the running CoinsEarned, and to the
            // HUD with a plus sign.
            Assert.Equal(balance + paid, ScoreManager.GetCoinBalance());
            Assert.Equal(earned + paid, RALVENIXGameConstants.CoinsEarned);
            Assert.Contains("FreeDriveHUD/FreeDriveCoin/Coins: text \"+" + paid + "\"", screen);
        }

        [Fact]
        public void AtMostThreeStarsAndTheRainFollowsTheCarAndStopsInItsZone()
        {
            var play = InLevel(GameMode.Open_World, 2);
            var rain = Object.FindObjectOfType<WeatherParticles>();
            // The rain is parented to the car, so it moves with it.
            Assert.Same(Gm.myCar.transform, rain.transform.parent);
            // One every 10 s, none while three are out, each gone 30 s after it came.
            play.Do("wait 31");
            Assert.Equal(3, Stars.Length);
            play.Do("wait 9");
            // Nine seconds later the oldest star has passed its 30 s and gone, leaving two.
            Assert.Equal(2, Stars.Length);
            play.Do("hold Accelerator", "wait 8");
            // Past RainStopZ no particle system emits.
            Assert.True(Gm.myCar.transform.position.z > FreeDriveLevelBuilder.RainStopZ);
            Assert.All(rain.myParticles, p => Assert.False(p.emit));
            play.Do("wait 4");
            // Further on, past RainStartZ, they emit again.
            Assert.True(Gm.myCar.transform.position.z > FreeDriveLevelBuilder.RainStartZ);
            Assert.All(rain.myParticles, p => Assert.True(p.emit));
        }

        [Fact]
        public void TheTimeTrialHandsTheNextCarOverAtEachSpotWithItsSeconds()
        {
            // The level number is the last character of the builder's scene name read as a digit:
            // a name ending in '6' gives level 6.
            var play = InLevel(GameMode.Academy, TimeTrialLevelBuilder.Scene[^1] - '0');
            var cars = Gm.tt.cars;
            Assert.Same(cars[0].GetComponent<VehicleControl>(), Gm.myCar);
            // The trial opens in the first car with 40 s.
            Assert.Equal(40, Gm.maxTimeInSeconds);
            play.Do(Leg);
            Assert.Same(cars[1].GetComponent<VehicleControl>(), Gm.myCar);
            Assert.Same(cars[1].GetComponent<Rigidbody>(), Gm.myCarRigidbody);
            // The car just left is frozen: kinematic, with VehicleControl off.
            Assert.True(cars[0].GetComponent<Rigidbody>().isKinematic && !cars[0].GetComponent<VehicleControl>().enabled);
            // The next car's 30 s are added to the roughly 35 s left after the first leg, giving
            // 64 to 66.
            Assert.InRange(Gm.maxTimeInSeconds, 30 + 34, 30 + 36);
            // At first the camera follows a proxy that travels to the new car.
            Assert.Equal("CameraProxy", CarCameras.instance.Target.name);
            play.Do("release Brake", "wait 6");
            // By 6 s on, the camera follows the car itself, and the old car is hidden.
            Assert.Same(cars[1].transform, CarCameras.instance.Target);
            Assert.False(cars[0].activeSelf);

            play.Do(Leg);
            Assert.Same(cars[2].GetComponent<VehicleControl>(), Gm.myCar);
            play.Do("release Brake", "wait 3");
            play.Do(Leg);
            play.Do("wait 0.1");
            // The third leg ends the trial and moves to InterimScreen.
            Assert.Equal("InterimScreen", SceneManager.GetActiveScene().name);

            // A proxy as far from the origin as the car it is sent to (its mirror image) still glides there first.
            play = InLevel(GameMode.Academy, TimeTrialLevelBuilder.Scene[^1] - '0', play);
            // The tag object is the proxy; its LerpToVehicle coroutine moves it to a car.
            var proxy = Gm.tt.tag;
            proxy.transform.position = new Vector3(0f, 0.55f, -45f);
            // Started by hand: the proxy must take the camera first and reach the car within 3 s.
            proxy.StartCoroutine(proxy.LerpToVehicle(Gm.tt.cars[1].transform));
            play.Do("wait 0.1");
            Assert.Same(proxy.transform, CarCameras.instance.Target);
            play.Do("wait 3");
            Assert.Same(Gm.tt.cars[1].transform, CarCameras.instance.Target);
        }

        [Fact]
        public void PassengersWaitAtTheEnterSpotBoardThereAndLeaveAtTheExitSpot()
        {
            var play = InLevel(GameMode.Academy, PassengerLevelBuilder.Scene[^1] - '0');
            var bus = GameObject.Find("Bus");
            // The passengers' group; while they ride, its parent is a child of the bus.
            var group = VehicleCharacterSettings.instance._characterManager;
            var people = group.Characters;
            Assert.Same(bus.GetComponent<VehicleControl>(), Gm.myCar);
            Assert.Same(bus.transform, group.transform.parent.parent);
            // The switch key, with the bus the level's one car, keeps it driven.
            play.Do("key H");
            Assert.True(bus.GetComponent<VehicleControl>().enabled && !bus.GetComponent<Rigidbody>().isKinematic);

            // One leg on, the group's holder is off the bus and stands up to 2 m before EnterZ.
            play.Do(Leg);
            // Waiting at the stop, shown, turned toward the bus door.
            Assert.Null(group.transform.parent.parent);
            Assert.InRange(group.transform.parent.position.z, PassengerLevelBuilder.EnterZ - 2f, PassengerLevelBuilder.EnterZ);
            Assert.All(people, p => Assert.True(p.GetComponentInChildren<Renderer>().enabled));

            // A second leg brings the bus to the waiting group.
            var screen = play.Do("release Brake", "wait 1", "hold Accelerator", "wait 2.8", "release Accelerator", "hold Brake", "wait 2", "show");
            // Boarding: the character camera takes over from the HUD and the compass.
            Assert.Same(bus.transform, group.transform.parent.parent);
            // Boarding reattaches the group to the bus and sets each animator's Enter flag.
            Assert.All(people, p => Assert.True(p.GetBool("Enter")));
            Assert.DoesNotContain("OnScreenUI/Accelerator: text", screen);
            Assert.False(Gm.tempCompass.gameObject.activeSelf);
            // The arrow over the bus points at the drop-off for its first 5 s.
            var pointer = Object.FindObjectOfType<DisplayPointer>();
            Assert.True(pointer.pointingArrows.activeSelf);
            // Bearing is the flat-ground angle between the pointer's forward and the spot, so
            // under 1 degree it aims at the drop-off.
            Assert.True(CameraTests.Bearing(pointer.transform, Gm.currentParkingspot.transform.position) < 1f);
            // After those 5 s, the HUD and compass return and the passengers are hidden inside.
            screen = play.Do("wait 5", "show");
            Assert.Contains("OnScreenUI/Accelerator: text", screen);
            Assert.True(Gm.tempCompass.gameObject.activeSelf);
            Assert.All(people, p => Assert.False(p.GetComponentInChildren<Renderer>().enabled));

            play.Do("release Brake", "wait 0.5");
            // The last leg reaches the exit spot and ends the level.
            play.Do(Leg);
            Assert.Equal("InterimScreen", SceneManager.GetActiveScene().name);
        }
    }
}
