// Stand-in for Simple Waypoint System's minimalMove: moves its object from waypoint to waypoint at speed (units per second)
// in Update, facing the way it goes, once StartMove is called (or at Start with onStart); it stops at the last waypoint,
// or goes round again with loop.
using UnityEngine;

namespace SWS
{
    public class minimalMove : MonoBehaviour
    {
        public Transform[] waypoints;
        public float speed = 5f;
        public bool onStart;
        public bool loop;
        int currentPoint;
        bool moving;

        void Start() { if (onStart) StartMove(); }

        public void StartMove()
        {
            if (waypoints == null || waypoints.Length == 0) return;
            currentPoint = 0;
            moving = true;
        }

        public void ChangeSpeed(float value) { speed = value; }

        void Update()
        {
            if (!moving || speed <= 0f) return;
            float step = speed * Time.deltaTime;
            for (int guard = 0; step > 0f && moving && guard <= waypoints.Length; guard++)
            {
                Transform target = waypoints[currentPoint];
                if (target == null) { Advance(); continue; }
                Vector3 to = target.position - transform.position;
                float dist = to.magnitude;
                if (dist > 0.0001f) transform.rotation = Quaternion.LookRotation(to / dist);
                if (dist > step) { transform.position += to / dist * step; return; }
                transform.position = target.position;
                step -= dist;
                Advance();
            }
        }

        void Advance()
        {
            currentPoint++;
            if (currentPoint < waypoints.Length) return;
            if (loop) currentPoint = 0;
            else { currentPoint = waypoints.Length - 1; moving = false; }
        }
    }
}
