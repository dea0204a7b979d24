/*
 * Keeps a minimap camera above the first VehicleControl's x/z position at the camera's own height.
 * It holds the player marker flat, with x at 90 and z at 0, while keeping its yaw.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
	public Transform playerMark;
	public Transform playerCam;
	private Transform player;

	void Start () {
		player = FindObjectOfType<VehicleControl> ().transform;
	}
	
	void Update () {
		if (player != null) {

			playerCam.transform.position = new Vector3 (player.position.x, playerCam.transform.position.y, player.position.z);
			playerMark.transform.eulerAngles = new Vector3 (90, playerMark.transform.eulerAngles.y, 0);
		}
	}
}
