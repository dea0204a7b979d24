/*
 * Moves this object to a randomly chosen child of SpawnPositions when it wakes, then raises it by
 * posy at Start. In the editor it draws a magenta sphere at each of those transforms.
 */
using UnityEngine;

public class AdjustPosition : MonoBehaviour 
{
	public Transform SpawnPositions;
	
	private Transform[] SpawnPoints;
	
	public float posy=.15f;
	
	void Awake()
	{
		SetSpawnPositions();
	}

	void Start()
	{
		// Start runs after Awake, so the lift is added on top of the chosen spawn point's height.
		transform.position=new Vector3(transform.position.x,transform.position.y +posy,transform.position.z);
	}

	void SetSpawnPositions()
	{
		if(SpawnPositions)
		{
			// GetComponentsInChildren also returns SpawnPositions itself, at index 0.
			SpawnPoints=SpawnPositions.GetComponentsInChildren<Transform>();
		}
		else
			return;	
		
		if(SpawnPoints.Length>1)
		{
			// The integer Random.Range excludes its upper bound, and starting at 1 skips the
			// parent. With four entries the pick is 1, 2 or 3. With only the parent, the object
			// keeps its placed position.
			int rand= Random.Range(1,SpawnPoints.Length);
			transform.position=SpawnPoints[rand].position;
			transform.rotation=SpawnPoints[rand].rotation;
		}
	}
	
	void OnDrawGizmos()
	{
		if(SpawnPositions)
		{
			SpawnPoints=SpawnPositions.GetComponentsInChildren<Transform>();
			Gizmos.color=Color.magenta;
		}
		
		if(SpawnPositions && SpawnPoints.Length>0)
		foreach(Transform spawn in SpawnPoints)
			Gizmos.DrawSphere(spawn.position,0.6f);
	}
}
