/*
 * Holds camera tuning for one car type as a ScriptableObject, with settings for the in-game
 * camera, the character camera and the garage camera.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "CarTypeConfiguration/CarType")]
public  class CarTypeData : ScriptableObject 
{
	[Header("IN GAME CAMERA")]
	public float _pitchAngle = -0.5f;
	public float _height = 1.3f;

	public float _yawAngle_side_initial = 160f;
	public float _inGameFOV = 45f;
	public float _distance = 6.0f;

	[Header("Character Camera")]
	public float _charactercampitchAngle = -1.3f;
	public float _charactercamheight = 1.5f;
	public float _characteryawangle = 110.0f;
	public float _characterdistance = 6.0f;


	[Header("GARAGE CAMERA")]
	public Vector3 _camTargetPositon = new Vector3(-0.43f, -2.06f, -11.95f); // garage tile camera
	public float _garageFOV = 45f;

	/// <summary>
	/// Restores defaults for most fields, but _distance, _characteryawangle and _characterdistance
	/// keep whatever values they already hold.
	/// </summary>
	public void Init()
	{
		_pitchAngle = -0.5f;
		_height = 1.3f;
		_charactercampitchAngle = -1.3f;
		_charactercamheight = 1.5f;
		_yawAngle_side_initial =160.0f;
		_inGameFOV = 45f;
		_camTargetPositon = new Vector3(-0.43f, -2.06f, -11.95f);
		_garageFOV = 45f;

	}

	

}
