// The pedestrians that the scene "Peds" places over a level (issue 8), on Extreme level 4: a pedestrian who crosses at the
// crosswalk as the car comes (PedestrianRoadSign) and stops on the far kerb, then the walkers that SmartPedestrianController
// spawns on their paths, one crossing the road and one walking down the lane toward the car.
using UnityEngine;

namespace Host.Scenes
{
    public static class PedestriansCourse
    {
        public static void Place(string level)
        {
            if (level != "Extreme_Level_4") return;
            Crossing();
            Walkers();
        }

        // The crosswalk at 40 m: the pedestrian waits on the west kerb until the car drives onto the approach, then crosses to
        // the "Stop" mark on the east kerb.
        static void Crossing()
        {
            var path = Path("Crosswalk", new Vector3(8, 0.9f, 40));
            var walker = Pedestrian();
            walker.transform.SetParent(path.transform, false);
            walker.transform.position = new Vector3(-7, 0.9f, 40);
            var sign = walker.AddComponent<PedestrianRoadSign>();
            var move = walker.GetComponent<MoveForward>();
            move.enabled = false;
            var stop = RulesCourse.Zone("CrosswalkEnd", 39, 41, 6.5f, 1);
            stop.tag = "Stop";
            // The approach starts the crossing (its timed start is set past the level's time).
            RulesCourse.OnEnter(RulesCourse.Zone("CrosswalkApproach", 20, 26), 600, sign.StartPedestrian, () => move.enabled = true);
        }

        static void Walkers()
        {
            var paths = new GameObject("PedestrianPaths");
            Path("CrossingPath", new Vector3(-7, 0.9f, 60), new Vector3(7, 0.9f, 60)).transform.SetParent(paths.transform, true);
            Path("LanePath", new Vector3(0, 0.9f, 95), new Vector3(0, 0.9f, 75)).transform.SetParent(paths.transform, true);
            var controller = new GameObject("PedestrianController").AddComponent<SmartPedestrianController>();
            controller.pedestrianParent = paths;
            Engine.RegisterPrefab("Peds/Pedestrian", Pedestrian);
            controller.pedestrianPrefabs = new System.Collections.Generic.List<GameObject> { Engine.LoadPrefab("Peds/Pedestrian") };
        }

        // A path: its object holding the waypoints container with the points in order (a walker is put under the path).
        static GameObject Path(string name, params Vector3[] points)
        {
            var path = new GameObject(name);
            var waypoints = new GameObject("Waypoints");
            waypoints.transform.SetParent(path.transform, false);
            foreach (var p in points)
            {
                var point = new GameObject("Point");
                point.transform.SetParent(waypoints.transform, false);
                point.transform.position = p;
            }
            waypoints.AddComponent<SAICWaypointsContainer>();
            return path;
        }

        // A walker: faces its path's waypoints in turn (SmartPedestrian) and walks forward (MoveForward), solid for the car.
        static GameObject Pedestrian()
        {
            var walker = new GameObject("Pedestrian");
            walker.AddComponent<Animator>();
            walker.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.8f, 0.6f);
            walker.AddComponent<Rigidbody>().isKinematic = true;
            walker.AddComponent<MoveForward>().speed = 1.5f;
            walker.AddComponent<SmartPedestrian>();
            return walker;
        }
    }
}
