using System;
using UnityEngine;

public class SmoothFollowCSharp : MonoBehaviour
{
	
	// The target we are following
	public Transform target;
	// The distance in the x-z plane to the target
	public float distance = 10.0f;
	// the height we want the camera to be above the target
	public float height = 5.0f;
	// How much we damp the height and the rotation
	public float heightDamping = 2.0f;
	/// <summary>
	/// Damping values are rates per second: each frame closes damping * deltaTime of the gap, e.g.
	/// 3 * 0.02 = 6% at 50 fps.
	/// </summary>
	public float rotationDamping = 3.0f;
	

	void LateUpdate ()
	{
        // Picks up the first object tagged "Car", so a car spawned after the camera is still
        // followed.
        if (target == null && GameObject.FindGameObjectWithTag("Car") != null)
        {
            target = GameObject.FindGameObjectWithTag("Car").transform;
        }
        // Early out if we don't have a target
        if (!target)
            return;
		
		var wantedRotationAngle = target.eulerAngles.y;
		var wantedHeight = target.position.y + height;
		
		var currentRotationAngle = transform.eulerAngles.y;
		var currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// Only yaw is used, so the camera stays distance units behind on the x-z plane even when
		// the car pitches or rolls.
		transform.position -= currentRotation * Vector3.forward * distance;

		// Set the height of the camera
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
		
		// Always look at the target
		transform.LookAt (target);
	}
}
