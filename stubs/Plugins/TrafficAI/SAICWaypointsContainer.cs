// Stand-in for the Smart AI Car asset's SAICWaypointsContainer: the path that AI cars and pedestrians follow, its waypoints
// in order (the children of its object, in order, when the scene lists none).
using System.Collections.Generic;
using UnityEngine;

public class SAICWaypointsContainer : MonoBehaviour
{
    public List<Transform> waypoints = new List<Transform>();

    void Awake()
    {
        if (waypoints == null) waypoints = new List<Transform>();
        if (waypoints.Count == 0)
            for (int i = 0; i < transform.childCount; i++) waypoints.Add(transform.GetChild(i));
    }
}
