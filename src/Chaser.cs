/*
 * Sets stopCameraUpdate on the first CarCameras found while this trigger overlaps a wall-tagged
 * collider, and clears it on exit.
 */
using UnityEngine;

public class Chaser : MonoBehaviour {
    CarCameras cam;

	void Start () {
        cam = FindObjectOfType<CarCameras>();
	}

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "wall")
        {
            cam.stopCameraUpdate = true;
        }
    }
    private void OnTriggerExit(Collider col)
    {
        // No count is kept, so leaving any one of several overlapping walls clears the flag.
        if (col.gameObject.tag == "wall")
        {
            cam.stopCameraUpdate = false;
        }
    }

	
}
