// The bus-stop level (Academy_Level_5): the level's own bus (a Van, handed to the player by SwitchCar) drives south to a
// first spot, then picks up passengers at an ENTER spot and drops them at the last, EXIT spot (PSCharacterAnimationSettings
// on the spots, CharacterManager, VehicleCharacterSettings on the bus with its passenger group, InGameCharacterSettings).
// Each spot's VehicleParked event is wired as the scene does: the first spot sends the passengers to wait at the ENTER
// spot; parking there boards them and gives the car camera and HUD back after; parking at the EXIT spot lets them out
// (and wins the level).
// Also the arrow over the bus that points at the EXIT spot when it opens (DisplayPointer), the minimap (Map) and the
// compass camera (CamFollw).
using UnityEngine;
using UnityEngine.Events;

namespace Host.Scenes
{
    public static class PassengerLevelBuilder
    {
        public const string Scene = "Academy_Level_5";
        public const float Spot1Z = -31f, EnterZ = -62f, ExitZ = -93f;

        public static void Build()
        {
            var gm = LevelSceneBuilder.Base(Vector3.zero);
            gm.hasTimer = true;
            gm.maxTimeInSeconds = 120;
            // The level's own vehicle drives: no car is spawned.
            gm.multiParkingLevel = true;
            var container = Object.FindObjectOfType<AllCarsContainer>();
            var south = Quaternion.Euler(0f, 180f, 0f);
            var bus = (GameObject)Object.Instantiate(Engine.LoadPrefab("CarsPrefab/Van"), new Vector3(0f, 0.55f, 0f), south);
            bus.name = "Bus";
            var switcher = new GameObject("SwitchCar").AddComponent<SwitchCar>();
            switcher.cars = new[] { bus };
            gm.switchCar = switcher;

            // The pointer rides above the bus; the game reaches it as the container's first car.
            var pointer = container.allCars[0];
            pointer.transform.SetParent(bus.transform, false);
            pointer.transform.localPosition = new Vector3(0f, 3f, 0f);
            pointer.AddComponent<DisplayPointer>();
            gm.manualSelect = true;

            var vehicle = bus.AddComponent<VehicleCharacterSettings>();
            vehicle.initialPos = new Vector3(1.6f, 0f, 1.2f);
            vehicle.distanceToDoor = 0.6f;
            vehicle._characterManager = Group(bus.transform);
            var manager = new GameObject("CharacterManager").AddComponent<CharacterManager>();
            manager.StartVehicleSide = VehicleSide.RIGHT;

            var spot1 = LevelSceneBuilder.Spot("ParkingSpot1", new Vector3(0f, 0f, Spot1Z), true, "WELL PARKED! NOW PICK UP THE PASSENGERS.");
            var enter = LevelSceneBuilder.Spot("PickUpSpot", new Vector3(0f, 0f, EnterZ), false, "PASSENGERS ON BOARD! NOW DROP THEM OFF.");
            var exit = LevelSceneBuilder.Spot("DropOffSpot", new Vector3(0f, 0f, ExitZ), false, "PASSENGERS DROPPED OFF!");
            foreach (var spot in new[] { spot1, enter, exit })
            {
                spot.transform.rotation = south;
                spot.VehicleParked = new UnityEvent();
            }
            exit.showReversePointer = true;
            gm.allParkings = new[] { spot1, enter, exit };
            var pickUp = Stop(enter, ParkingType.ENTER);
            var dropOff = Stop(exit, ParkingType.EXIT);
            spot1.VehicleParked.AddListener(() => gm.CheckParkingSpotType(1));
            enter.VehicleParked.AddListener(() => manager.currentSettingsFromParking = pickUp);
            enter.VehicleParked.AddListener(vehicle.StartCharacterParkingEntryAnim);
            enter.VehicleParked.AddListener(vehicle.CheckAfterAnim);
            exit.VehicleParked.AddListener(() => manager.currentSettingsFromParking = dropOff);
            exit.VehicleParked.AddListener(vehicle.StartCharacterExitAnim);
            exit.VehicleParked.AddListener(vehicle.CheckAfterAnim);
            LevelSceneBuilder.Barrier("Barrier", new Vector3(0, 1, -125f), new Vector3(12, 2, 1));

            var map = new GameObject("Map").AddComponent<Map>();
            map.playerCam = new GameObject("MapCamera").AddComponent<Camera>().transform;
            map.playerCam.SetParent(map.transform, false);
            map.playerCam.localPosition = new Vector3(0f, 60f, 0f);
            new GameObject("CompassCamera").AddComponent<CamFollw>().isCompass = true;
        }

        // The passengers waiting in the bus: a group (InGameCharacterSettings) under a holder that the game moves to the
        // stop and back; two figures, hidden until they wait at the stop.
        static InGameCharacterSettings Group(Transform bus)
        {
            var holder = new GameObject("Passengers");
            holder.transform.SetParent(bus, false);
            var group = new GameObject("Group");
            group.transform.SetParent(holder.transform, false);
            for (int i = 1; i <= 2; i++)
            {
                var figure = new GameObject("Passenger" + i);
                figure.transform.SetParent(group.transform, false);
                figure.AddComponent<Animator>();
                figure.AddComponent<CharacterToggleMesh>();
                var mesh = new GameObject("Mesh").AddComponent<MeshRenderer>();
                mesh.transform.SetParent(figure.transform, false);
                mesh.enabled = false;
            }
            return group.AddComponent<InGameCharacterSettings>();
        }

        static PSCharacterAnimationSettings Stop(MainParker spot, ParkingType type)
        {
            var stop = spot.gameObject.AddComponent<PSCharacterAnimationSettings>();
            stop.parkType = type;
            stop.Entry_Exit_side = VehicleSide.RIGHT;
            var standing = new GameObject("CharCollider").AddComponent<BoxCollider>();
            standing.transform.SetParent(spot.transform, false);
            standing.isTrigger = true;
            stop.CharCollider = standing;
            return stop;
        }
    }
}
