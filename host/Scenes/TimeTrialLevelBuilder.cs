// The time-trial level (Academy_Level_6): a relay of three cars standing on the road north, each with a parking spot
// ahead of it. TimeTrail hands the driving to the next car when a spot is taken (the camera glides over through its Tag
// proxy), and adds that car's seconds to the clock that is left.
using UnityEngine;

namespace Host.Scenes
{
    public static class TimeTrialLevelBuilder
    {
        public const string Scene = "Academy_Level_6";
        // The cars (model, where it stands, its seconds) and the spot each drives to.
        public static readonly (string car, float z, int seconds, float spotZ)[] Legs =
        {
            ("Sedan", 0f, 40, 30f), ("Hatchback", 45f, 30, 75f), ("Jeep", 90f, 30, 120f),
        };

        public static void Build()
        {
            var gm = LevelSceneBuilder.Base(Vector3.zero);
            gm.hasTimer = true;
            gm.isTimetrial = true;
            // The level's own cars drive: no car is spawned.
            gm.multiParkingLevel = true;
            var container = Object.FindObjectOfType<AllCarsContainer>();
            var trail = new GameObject("TimeTrail").AddComponent<TimeTrail>();
            trail.cam = Object.FindObjectOfType<CarCameras>();
            trail.cars = new GameObject[Legs.Length];
            trail.timers = new int[Legs.Length];
            gm.allParkings = new MainParker[Legs.Length];
            for (int i = 0; i < Legs.Length; i++)
            {
                var car = (GameObject)Object.Instantiate(Engine.LoadPrefab("CarsPrefab/" + Legs[i].car), new Vector3(0f, 0.55f, Legs[i].z), Quaternion.identity);
                car.transform.SetParent(container.transform, true);
                trail.cars[i] = car;
                trail.timers[i] = Legs[i].seconds;
                gm.allParkings[i] = LevelSceneBuilder.Spot("ParkingSpot" + (i + 1), new Vector3(0f, 0f, Legs[i].spotZ), i == 0,
                    i < Legs.Length - 1 ? "WELL PARKED! NOW TAKE THE NEXT CAR." : "WELL PARKED!");
            }
            trail.tag = new GameObject("CameraProxy").AddComponent<Tag>();
            trail.tag.transform.position = new Vector3(0f, 0.55f, -10f);
            trail.tag.cam = trail.cam;
            gm.tt = trail;
            LevelSceneBuilder.Barrier("Barrier", new Vector3(0, 1, 160f), new Vector3(12, 2, 1));
        }
    }
}
