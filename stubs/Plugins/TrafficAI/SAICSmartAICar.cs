// Stand-in for the Smart AI Car asset's SAICSmartAICar: drives its rigidbody at speed along the waypoints of its container
// (the scene's, else one on a parent), round and round, facing where it goes; while disabled it drives nothing and stops.
// followSignal says whether signals (SmartAICarFollowSigns) may hold it.
using UnityEngine;

public class SAICSmartAICar : MonoBehaviour
{
    public SAICWaypointsContainer waypointsContainer;
    public float speed = 8f;
    public float reachDistance = 2f;
    public bool followSignal = true;
    int currentWaypoint;
    Rigidbody body;

    public Rigidbody _rigidBody
    {
        get
        {
            if (!body) body = GetComponent<Rigidbody>();
            return body;
        }
    }

    void Start()
    {
        if (!waypointsContainer) waypointsContainer = GetComponentInParent<SAICWaypointsContainer>();
    }

    void FixedUpdate()
    {
        if (!waypointsContainer || waypointsContainer.waypoints.Count == 0 || !_rigidBody) return;
        if (currentWaypoint >= waypointsContainer.waypoints.Count) currentWaypoint = 0;
        Transform target = waypointsContainer.waypoints[currentWaypoint];
        if (!target) { currentWaypoint++; return; }
        Vector3 to = target.position - transform.position;
        to.y = 0f;
        if (to.magnitude <= reachDistance)
        {
            currentWaypoint = (currentWaypoint + 1) % waypointsContainer.waypoints.Count;
            return;
        }
        Vector3 heading = to.normalized;
        transform.rotation = Quaternion.LookRotation(heading);
        _rigidBody.velocity = new Vector3(heading.x * speed, _rigidBody.velocity.y, heading.z * speed);
    }

    void OnDisable()
    {
        if (_rigidBody) _rigidBody.velocity = new Vector3(0f, _rigidBody.velocity.y, 0f);
    }
}
