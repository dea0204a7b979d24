/*
 * Keeps the star hidden while its object sinks at one unit per second, and shows it once a
 * downward raycast finds a collider within one unit.
 */
using UnityEngine;

public class StarObj : MonoBehaviour 
{
	public GameObject myStar;
	private float starSpawnHeightFromGround=1f;
	private int moveSpeed=1;

	void Awake()
	{
		myStar.SetActive(false);
	}

	void FixedUpdate()
	{
		Vector3 down = transform.TransformDirection(Vector3.down);
	
		if(Physics.Raycast(transform.position, down, starSpawnHeightFromGround))
		{
			myStar.SetActive(true);
		}
		else
		{
			transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
			myStar.SetActive(false);
		}
	}

	/// <summary>
	/// StarPickup calls this on its parent when a car collects the star.
	/// </summary>
	public void DestroyThisStar()
	{
		Destroy(this.gameObject);
	}
}
