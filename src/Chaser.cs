using UnityEngine;

public class Chaser : MonoBehaviour {
    CarCameras cam;

	void Start () {
        cam = FindObjectOfType<CarCameras>();
	}

    private void OnTriggerEnter(Collider obj)
    {
        if (obj.gameObject.tag == "wall")
        {
            // Camera updates freeze while touching a wall. Leaving any one wall resumes them,
            // because overlaps are not counted.
            cam.stopCameraUpdate = true;
        }
    }
    private void OnTriggerExit(Collider obj)
    {
        if (obj.gameObject.tag == "wall")
        {
            cam.stopCameraUpdate = false;
        }
    }

	
}
