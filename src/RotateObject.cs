using UnityEngine;

public class RotateObject : MonoBehaviour {
	public int spinSpeed = 30;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Spins at spinSpeed degrees per second about local Z, independent of frame rate.
		this.transform.Rotate (0, 0, spinSpeed * Time.deltaTime);
	}
}
