// The rules course: what the scene "Rules" places over a level (issue 8). Academy levels 2 to 4 and Extreme levels 1 to 3
// each carry one group of road rules, hazards, gates or traffic on their road, in the order that a drive north from the
// start passes them (z, metres north of the start; parking spot 1 stands at 33 m, the barrier at 130 m); the others none.
using System;
using GameFramework.Localisation.ObjectModel;
using GameFramework.UI.Dialogs.Components;
using SWS;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class RulesCourse
    {
        public static void Place(string level)
        {
            switch (level)
            {
                case "Academy_Level_2": SpeedRules(); break;
                case "Academy_Level_3": SignRules(); break;
                case "Academy_Level_4": LaneRules(); break;
                case "Extreme_Level_1": CourtesyAndGates(); break;
                case "Extreme_Level_2": Hazards(); break;
                case "Extreme_Level_3": Traffic(); break;
            }
        }

        // Speed: too slow, out of the band, too fast on the bridge (in a double fine zone) and over the day limit (the night
        // one with the headlights on).
        static void SpeedRules()
        {
            Zone("MinSpeedLimit", 4, 10).AddComponent<MinSpeedLimit>();
            Zone("MinMaxSpeedLimit", 14, 26).AddComponent<MinMaxSpeedLimit>().reason = Ui.Plain("Keep within the speed limits!");
            Zone("DoubleFineZone", 38, 66).AddComponent<DoubleFineZone>();
            Zone("BridgeSpeedLimit", 42, 60).AddComponent<BridgeSpeedLimit>().ReasonMessage = Ui.Plain("Bridge speed limit 50!");
            var limit = Zone("MultipleSpeedLimit", 72, 80).AddComponent<MultipleSpeedLimit>();
            Zone("SpeedCollider", 84, 88).AddComponent<SpeedCollider>().SpeedColliders = limit.gameObject;
        }

        // Signs (OneWay), one a second of a drive that lets the car roll on from 50 km/h: a bike lane (no flag), central
        // lane, no passing, no U-turn, turn-only and centre-only lanes, keep right, a turn restriction behind its turn
        // detector, a stop sign, the railway tracks, a traffic signal that, run, goes dark and sets off its red-light camera,
        // a one-way street entered the right way, whose entry guard holds its charge off, and a level crossing beyond.
        static void SignRules()
        {
            Sign("BikeLane", 3, 6);
            Sign("CentralLane", 8, 11, s => s.isCentralLane = true);
            Sign("DoNotPass", 18, 21, s => s.isDoNotPass = true);
            Sign("NoUTurn", 40, 43, s => s.isNoUTurn = true);
            Sign("TurnOnlyLane", 52, 55, s => s.isTurnOnlyLane = true);
            Sign("CenterOnlyLane", 62, 65, s => s.isCenterOnlyLane = true);
            Sign("KeepRight", 72, 75, s => s.keepRight = true);
            var turn = Zone("LeftTurn", 80, 90).AddComponent<TurnRestriction>();
            Sign("NoLeftTurn", 89, 92, s => { s.isTurnRestriction = true; s.myTurnDetector = turn; });
            Sign("StopSign", 97, 99, s => s.isStopSign = true);
            Sign("RailwayCrossing", 103, 105, s => s.isNoLeftTurnAcrossTracks = true);
            Sign("Tracks", 108.5f, 110, s => s.isDontDriveonTracks = true);
            var camera = new GameObject("RedLightCamera");
            camera.SetActive(false);
            Sign("TrafficSignal", 113, 114.5f, s => { s.isTrafficSignal = true; s.OnBreakingSignal.AddListener(() => camera.SetActive(true)); });
            var street = Sign("OneWayStreet", 117, 125, s => s.isStopSign = true);
            Zone("Entry", 116, 118, parent: street.transform).AddComponent<OneWay>().isTrigger = true;
            LevelCrossing(126);
        }

        // Lanes and zones: a double line, the wrong side, an HOV lane, no parking, the truck's distance, a restricted area (its
        // access road closes) and its signal dodge, a loading zone with its countdown, and the restricted gate before the barrier.
        static void LaneRules()
        {
            Zone("DoubleLine", 4, 10).AddComponent<DoubleLine>();
            Zone("WrongSide", 14, 22).AddComponent<WrongSide>().msg = "YOU ARE ON THE WRONG SIDE OF THE ROAD!";
            Zone("HOVL", 40, 46).AddComponent<HOVL>();
            Zone("NoParkingLane", 50, 66).AddComponent<NoParkingLane>();
            Zone("NoZoneTrigger", 70, 84).AddComponent<NoZoneTrigger>();
            Solid("Truck", 90, 3.5f, new Vector3(2.5f, 3, 8));
            var access = new GameObject("AccessRoad");
            var area = Zone("RestrictedArea", 88, 92).AddComponent<RestrictedArea>();
            area.msg = "RESTRICTED AREA! NO ENTRY BEYOND THIS POINT.";
            area.relatedObj = new[] { access };
            Zone("SignalDodge", 94, 98).AddComponent<RestrictedArea>().signalDodge = true;

            var zone = Zone("LoadingZone", 100, 118);
            zone.AddComponent<Animator>();
            var loading = zone.AddComponent<LoadingZone>();
            var timer = Ui.Canvas("LoadingZoneTimer");
            loading.TimerPanel = Ui.Panel(timer, "TimerPanel");
            loading.timeRemaining = Ui.Text(loading.TimerPanel, "TimeRemaining");
            loading.timeRingFill = Ui.Panel(loading.TimerPanel, "Ring").AddComponent<Image>();
            loading.timeRingFill.type = Image.Type.Filled;
            // The countdown starts as the car drives in (its timed start is set past the level's time).
            OnEnter(zone, 600, loading.StartTimer);

            Solid("RestrictedGate", 124, 0, new Vector3(12, 2, 1)).AddComponent<RestrictedArea>().msg = "RESTRICTED AREA! NO ENTRY BEYOND THIS POINT.";
        }

        // Courtesy, then gates: the indicator tutorial zone, the fire house and the emergency zone (no stopping in the one,
        // no lingering in the other), a bike that waits while the car crosses its lane; an exit barrier that opens once (its
        // trigger goes), an entry barrier that opens while the car is in it, a two-leaf gate that a trigger swings, the
        // authorized vehicles' spot (moved for such a car), the city gate that loads the next block of the city (with the
        // loader over it), the roadworks and a level crossing.
        static void CourtesyAndGates()
        {
            Zone("BlinkerReward", 4, 20).AddComponent<BlinkerReward>();
            Zone("FireHouse_Trigger", 40, 50).AddComponent<FireHouse_Trigger>().reason = "Keep the fire house exit clear!";
            Zone("EmergencySignal", 52, 60).AddComponent<EmergencySignal>().Reason = Ui.Plain("Give way to the emergency vehicles!");
            var bike = new GameObject("Bike");
            bike.transform.position = new Vector3(-5, 0.5f, 62);
            var rider = bike.AddComponent<Animator>();
            var move = bike.AddComponent<MoveForward>();
            move.speed = 1.5f;
            var stop = Zone("BikeStopTrigger", 61, 66).AddComponent<BikeStopTrigger>();
            stop.myObject = move;
            stop.myObjectAnime = rider;

            var exit = Animated("ExitBarrier", 73);
            Zone("ExitPass", 68, 71).AddComponent<GatePassScript>().exitpass = exit;
            var entry = Animated("EntryBarrier", 78);
            var pass = Zone("EntryPass", 75, 82).AddComponent<GatePassScript>();
            pass.exitpass = entry;
            pass.autoOpen = true;
            pass.isEntryStopper = true;
            var left = Animated("GateLeft", 90, -3).AddComponent<Gateentry>();
            var right = Animated("GateRight", 90, 3).AddComponent<Gateentry>();
            right.isRight = true;
            Zone("ToggleGates", 85, 88).AddComponent<ToggleGates>().gates = new[] { left, right };
            var check = Zone("AuthorizedVehicle_Check", 92, 95).AddComponent<AuthorizedVehicle_Check>();
            check.parkingSpot = new GameObject("AuthorizedSpot");
            check.parkingSpot.transform.position = new Vector3(8, 0, 100);
            check.parkingSpotPosition = new Vector3(4, 0, 100);
            check.parkingSpotRotation = new Vector3(0, 90, 0);
            var gate = Zone("CityGate", 97, 101).AddComponent<CityGate>();
            gate.levelToLoad = "CityBlock2";
            gate.levelToUnload = "";
            Solid("Roadworks", 110, 5, new Vector3(2, 1, 2)).AddComponent<ObstacleHider>();
            LevelCrossing(115);
        }

        // Scene "CityBlock2": the next block of the city that the city gate loads.
        public static void CityBlock()
        {
            new GameObject("CityBlock2");
        }

        // Hazards: the brake failure (slow motion, its dialog, then no brakes: the car must roll to a stop in the end zone),
        // falling rocks, flaggers and an opening bridge (their animations start), a detour sign put up as the car comes, cones
        // of which a random few stand, a cone that vanishes when touched, and a tunnel whose walls stop the camera's follow.
        static void Hazards()
        {
            new GameObject("DialogManager").AddComponent<DialogManager>();
            Engine.RegisterPrefab("BrakeFailPopup", () => Ui.Dialog("BrakeFailPopup", "BRAKE FAILURE!", "YOUR BRAKES HAVE FAILED! LET GO OF THE ACCELERATOR AND ROLL TO A STOP IN THE SAFE ZONE."));
            // Its delay runs on the slowed (0.01) time: 0.04 s of it is two to three seconds of slow motion before the dialog.
            Zone("BrakeFail_Trigger", 8, 12).AddComponent<BrakeFail_Trigger>().PopUpDelay = 0.04f;
            Zone("FallingRocks_Trigger", 14, 18).AddComponent<FallingRocks_Trigger>().allFallingRocksAnimators = new[] { Animated("FallingRocks", 24, -6, false).GetComponent<Animator>() };
            Zone("Flaggers_Trigger", 20, 24).AddComponent<Flaggers_Trigger>().allFlaggerAnimators = new[] { Animated("Flagger", 30, 5, false).GetComponent<Animator>() };
            Zone("OpenBridge_Trigger", 36, 40).AddComponent<OpenBridge_Trigger>().allBridgeAnimators = new[] { Animated("Bridge", 48, 0, false).GetComponent<Animator>() };
            var detour = new GameObject("DetourSign");
            detour.SetActive(false);
            OnEnter(Zone("ObjectEnableTrigger", 42, 46), 10, () => detour.SetActive(true));
            new GameObject("Cones").AddComponent<RandomObjectEnabler>().ObjectList = new[] { new GameObject("ConeA"), new GameObject("ConeB"), new GameObject("ConeC") };
            var cone = Zone("Cone", 50, 51, 0, 1);
            cone.AddComponent<MeshRenderer>();
            cone.AddComponent<DisableOnTOuch>();
            Solid("TunnelWallLeft", 62, -6, new Vector3(1, 6, 20)).tag = "wall";
            Solid("TunnelWallRight", 62, 6, new Vector3(1, 6, 20)).tag = "wall";
            // The camera's probe (it follows the camera): touching a tunnel wall stops the camera's follow until it leaves.
            var probe = Zone("CameraProbe", 0, 4, 0, 14);
            probe.AddComponent<Rigidbody>().isKinematic = true;
            probe.AddComponent<CamFollw>();
            probe.AddComponent<Chaser>();
            Zone("BrakeFailEndZone", 54, 126).AddComponent<BrakeFailEndZone>();
        }

        // Traffic: a red light (its stop line's detector marks the junction's), an AI car that races the player to parking
        // spot 1 (started by a trigger, stopped while the player touches it, its wheels turning) and wins the level if it gets
        // there first, an oncoming AI car that waits while the player's car is in front of it, and cross traffic held at its
        // signal until the signal turns.
        static void Traffic()
        {
            var junction = Zone("RedLight", 14, 20).AddComponent<TrafficDetector>();
            var stopLine = Zone("StopLine", 8, 14).AddComponent<TrafficDetector>();
            stopLine.detect = true;
            stopLine.detector = junction.gameObject;

            var racer = Solid("RacerCar", 24, 14, new Vector3(2, 1.4f, 4.4f));
            racer.tag = "Obstacles";
            racer.GetComponent<BoxCollider>().isTrigger = true;
            racer.AddComponent<Rigidbody>().isKinematic = true;
            var move = racer.AddComponent<minimalMove>();
            move.speed = 3f;
            move.waypoints = new[] { Point("RacerRoute1", 0, 24), Point("RacerRoute2", 0, 33) };
            racer.AddComponent<AiBehave>();
            foreach (var side in new[] { -1f, 1f })
            {
                var wheel = new GameObject("Wheel");
                wheel.transform.SetParent(racer.transform, false);
                wheel.transform.localPosition = new Vector3(side, -0.5f, 1.4f);
                wheel.AddComponent<Tirerotate>().rotate = true;
            }
            Zone("TriggerVehicle", 4, 8).AddComponent<TriggerVehicle>().aicar = move;
            foreach (var check in GameObject.Find("ParkingSpot1").GetComponentsInChildren<ParkCheck>(true)) check.checkForAi = true;

            var oncoming = Solid("OncomingCar", 124, 3.5f, new Vector3(1.8f, 1.4f, 4.4f));
            oncoming.transform.rotation = Quaternion.Euler(0, 180, 0);
            AiBody(oncoming);
            oncoming.AddComponent<TSSimpleCar>().speed = 4f;
            var sensor = Zone("Sensor", 0, 6, 0, 7, oncoming.transform);
            sensor.transform.localPosition = new Vector3(1.5f, 0, 6);
            sensor.AddComponent<TSAIBehaviour>();

            var signal = new GameObject("CrossSignal");
            signal.AddComponent<TrafficContrll>();
            var hold = Zone("Hold", 112, 116, -10, 3, signal.transform);
            hold.AddComponent<SmartAICarFollowSigns>();
            var route = new GameObject("CrossTraffic").AddComponent<SAICWaypointsContainer>();
            route.waypoints.Add(Point("CrossRoute1", 40, 114, route.transform));
            route.waypoints.Add(Point("CrossRoute2", 40, 118, route.transform));
            route.waypoints.Add(Point("CrossRoute3", -40, 118, route.transform));
            route.waypoints.Add(Point("CrossRoute4", -40, 114, route.transform));
            var cross = Solid("CrossCar", 114, -30, new Vector3(1.8f, 1.4f, 4.4f));
            cross.transform.rotation = Quaternion.Euler(0, 90, 0);
            AiBody(cross);
            cross.AddComponent<SAICSmartAICar>().waypointsContainer = route;
            // The signal's timer: it turns (goes off) after 20 s and lets the held car go.
            OnEnter(new GameObject("SignalTimer"), 20, () => signal.SetActive(false));
        }

        // An AI car's body on the flat course, as the player's (CarDriving): no gravity, held level until its AI lets it go.
        static void AiBody(GameObject car)
        {
            var body = car.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        }

        // A trigger across the road from z0 to z1, `width` wide around x, as a root (or a child of parent).
        public static GameObject Zone(string name, float z0, float z1, float x = 0, float width = 12, Transform parent = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.position = new Vector3(x, 1, (z0 + z1) / 2);
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(width, 2, z1 - z0);
            return go;
        }

        // What a trigger does as the car drives in, and once by itself `delay` seconds after the start (ObjectEnableTrigger).
        public static ObjectEnableTrigger OnEnter(GameObject zone, float delay, params UnityAction[] actions)
        {
            var trigger = zone.AddComponent<ObjectEnableTrigger>();
            trigger.delay = delay;
            trigger.OnTriggerAction = new UnityEvent();
            foreach (var action in actions) trigger.OnTriggerAction.AddListener(action);
            return trigger;
        }

        // A level crossing: driving onto the tracks ends the level at once (instantGameOver).
        static void LevelCrossing(float z)
        {
            Sign("LevelCrossing", z, z + 2, s => { s.isDontDriveonTracks = true; s.instantGameOver = true; });
        }

        // A road sign: its post (a root, which some signs switch off once run) with the OneWay trigger that charges the car.
        static OneWay Sign(string name, float z0, float z1, Action<OneWay> set = null)
        {
            var sign = Zone("Trigger", z0, z1, parent: new GameObject(name).transform).AddComponent<OneWay>();
            set?.Invoke(sign);
            return sign;
        }

        static GameObject Solid(string name, float z, float x, Vector3 size)
        {
            var go = new GameObject(name);
            go.transform.position = new Vector3(x, size.y / 2, z);
            go.AddComponent<BoxCollider>().size = size;
            return go;
        }

        static GameObject Animated(string name, float z, float x = 0, bool enabled = true)
        {
            var go = new GameObject(name);
            go.transform.position = new Vector3(x, 0, z);
            go.AddComponent<Animator>().enabled = enabled;
            return go;
        }

        static Transform Point(string name, float x, float z, Transform parent = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.position = new Vector3(x, 0.55f, z);
            return go.transform;
        }

    }
}
