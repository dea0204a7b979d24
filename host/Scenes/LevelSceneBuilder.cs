// The level scenes "<chapter>_Level_<n>" that the level select loads. Academy and Extreme levels are one course: a straight
// road north (+z) from the start slot through a parking spot, a checkpoint and a last parking spot, with a barrier beyond.
// Free-drive (Open_World) levels keep only their LevelManager here; their content is issue 7b's. The parts are public
// so that other levels (free drive, time trial) can be built from them.
using System.Collections;
using GameFramework.GameStructure.Levels;
using GameFramework.Localisation.ObjectModel;
using UnityEngine;
using UnityEngine.SceneManagement;
using VolumetricFogAndMist;

namespace Host.Scenes
{
    public static class LevelSceneBuilder
    {
        public static readonly string[] Names =
        {
            "Academy_Level_1", "Academy_Level_2", "Academy_Level_3", "Academy_Level_4", "Academy_Level_5", "Academy_Level_6",
            "Extreme_Level_1", "Extreme_Level_2", "Extreme_Level_3", "Extreme_Level_4", "Open_World_Level_1", "Open_World_Level_2",
        };

        // Where the course's spots stand (z, metres north of the start slot) and the barrier.
        public const float Spot1Z = 33f, CheckpointZ = 60f, Spot2Z = 96f, BarrierZ = 130f;

        public static void Build()
        {
            string scene = SceneManager.GetActiveScene().name;
            if (scene.StartsWith("Academy_") || scene.StartsWith("Extreme_")) Course(scene.StartsWith("Extreme_") ? 60 : 120);
            else new GameObject("Level").AddComponent<LevelManager>();
        }

        // The course, with its time limit in seconds.
        public static GamePlayManager Course(int seconds)
        {
            var gm = Base(Vector3.zero);
            gm.hasTimer = true;
            gm.maxTimeInSeconds = seconds;
            gm.allParkings = new[]
            {
                Spot("ParkingSpot1", new Vector3(0, 0, Spot1Z), true, "WELL PARKED! NOW DRIVE THROUGH THE CHECKPOINT."),
                Checkpoint("Checkpoint", new Vector3(0, 0, CheckpointZ), "CHECKPOINT! NOW PARK IN THE LAST SPOT."),
                Spot("ParkingSpot2", new Vector3(0, 0, Spot2Z), false, "WELL PARKED!"),
            };
            Barrier("Barrier", new Vector3(0, 1, BarrierZ), new Vector3(12, 2, 1));
            BlueprintSpotBuilder.Add(new Vector3(0, 1, 15));
            return gm;
        }

        // What every driving level has: its LevelManager, the main camera, the game manager (with the guide arrow and
        // compass it instantiates) and the car slots, the player's car starting at `start`, facing north.
        public static GamePlayManager Base(Vector3 start)
        {
            new GameObject("Level").AddComponent<LevelManager>();

            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            camera.AddComponent<CarCameras>();
            camera.AddComponent<VolumetricFog>();
            camera.AddComponent<IntroCamera>();

            var gm = new GameObject("Game Manager").AddComponent<GamePlayManager>();
            Engine.RegisterPrefab("Level/ArrowCam", ArrowCam);
            gm.ArrowCam = Engine.LoadPrefab("Level/ArrowCam");

            var cars = new GameObject("AllCarsContainer").AddComponent<AllCarsContainer>();
            var slot = new GameObject("StartSlot");
            slot.transform.SetParent(cars.transform, false);
            slot.transform.position = start;
            cars.allCars = new[] { slot };
            return gm;
        }

        // A parking bay (3 m by 6 m) with a ParkCheck at each corner; only the first spot is there from the start, the
        // game shows each next one.
        public static MainParker Spot(string name, Vector3 at, bool active, string message)
        {
            var spot = Parker(name, at, message);
            foreach (var (x, z) in new[] { (-0.6f, -2.5f), (0.6f, -2.5f), (-0.6f, 2.5f), (0.6f, 2.5f) })
                Check(spot, "Check", new Vector3(x, 1, z), new Vector3(0.5f, 2, 0.5f));
            spot.gameObject.SetActive(active);
            return spot;
        }

        // A gate across the road, passed at any speed.
        public static MainParker Checkpoint(string name, Vector3 at, string message)
        {
            var spot = Parker(name, at, message);
            spot._checkpoint = true;
            new GameObject("CheckPoint").AddComponent<Animator>().transform.SetParent(spot.transform, false);
            Check(spot, "Check", new Vector3(0, 1, 0), new Vector3(12, 2, 1));
            spot.gameObject.SetActive(false);
            return spot;
        }

        // A solid obstacle the car can crash into.
        public static GameObject Barrier(string name, Vector3 at, Vector3 size)
        {
            var barrier = new GameObject(name);
            barrier.transform.position = at;
            barrier.AddComponent<BoxCollider>().size = size;
            return barrier;
        }

        static MainParker Parker(string name, Vector3 at, string message)
        {
            var go = new GameObject(name);
            go.transform.position = at;
            var spot = go.AddComponent<MainParker>();
            spot.NotificationMessage = new LocalisableText(false, message);
            // The reverse-camera hint it plays on the HUD's camera button and the tick it shows when passed.
            var hint = new GameObject("CameraHint");
            hint.transform.SetParent(go.transform, false);
            hint.AddComponent<Animator>();
            hint.AddComponent<CamAutoStop>();
            spot.cameraBtn = hint;
            var tick = new GameObject("TickMark");
            tick.transform.SetParent(go.transform, false);
            tick.AddComponent<TickmarkScript>();
            tick.SetActive(false);
            spot.tickMark = tick;
            return spot;
        }

        static void Check(MainParker spot, string name, Vector3 at, Vector3 size)
        {
            var go = new GameObject(name);
            go.transform.SetParent(spot.transform, false);
            go.transform.localPosition = at;
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = size;
            go.AddComponent<ParkCheck>();
        }

        // The guide arrow that follows the camera, with the compass pointing at the current spot.
        static GameObject ArrowCam()
        {
            var arrow = new GameObject("ArrowCam");
            var compass = new GameObject("Compass");
            compass.transform.SetParent(arrow.transform, false);
            compass.AddComponent<Compass>();
            return arrow;
        }

        // Stands in for the level's intro camera animation, whose event at its end calls CarCameras.StartCam (the camera
        // gets ready to follow the car and the HUD loads).
        public class IntroCamera : MonoBehaviour
        {
            public float length = 1f;

            IEnumerator Start()
            {
                yield return new WaitForSeconds(length);
                SendMessage("StartCam");
            }
        }
    }
}
