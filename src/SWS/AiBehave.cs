/*
 * stopRotation is static, so every AiBehave shares it: one stop sets it for all, and each Start
 * clears it. When a Car-tagged collider leaves the trigger, speed 5 is set again after 1 s.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
namespace SWS
{
    //When the main car touches the ai, this stops its movement
    //temporarily

    public class AiBehave : MonoBehaviour
    {
        minimalMove _move;
        public static bool stopRotation = false;
        public bool fixedRotation = false;

        void Start () {
           
            _move = gameObject.GetComponent<minimalMove>();
            stopRotation = false;
        }

        void Update () {

            if (fixedRotation)
            {
                // Clears local z rotation every frame while fixedRotation is set.
                transform.localRotation = Quaternion.Euler(new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,0));
            }
	    
        }

        void OnTriggerEnter(Collider col)
        {
            if (col.gameObject.tag == "Car")
            {
                // Cancels a pending restart, so a car that comes back within the second keeps the
                // AI stopped. The name-based stop works because startcar is started by name.
                StopCoroutine("startcar");
                stopRotation = true;
                _move.ChangeSpeed(0);
            }
        }

        void OnTriggerExit(Collider col)
        {
            if (col.gameObject.tag == "Car")
            {
                StartCoroutine("startcar");
            }
        }

        IEnumerator startcar()
        {
            yield return new WaitForSeconds(1f);
            stopRotation = false;
            // Resumes at a fixed speed of 5, whatever the speed was before.
            _move.ChangeSpeed(5f);
            StopCoroutine("startcar");
        }
    }
}
