using UnityEngine;


namespace SWS
{
    public class Tirerotate : MonoBehaviour {

	public  bool rotate;
	public   bool isInparking;
	public float speed = 2f;
	// Use this for initialization
	void Start () {

        // Outside parking the speed is forced to 10.
        if (isInparking == false)
            speed = 10;
	}
	
	// Update is called once per frame
	void Update () {

			// Spins only while ParkCheck.count is below 2 and the game is unpaused; speed is
			// degrees per frame.
			if (ParkCheck.count < 2 && Pause.inPause==false) {
				if (rotate && AiBehave.stopRotation == false) {
					transform.Rotate (speed, 0, 0);
				}
			}

		}
	}
}
