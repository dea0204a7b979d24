using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gives each child path under pedestrianParent one randomly chosen pedestrian and activates paths
/// near the car.
/// </summary>
public class SmartPedestrianController : MonoBehaviour 
{
	/// <summary>
	/// Holds the path objects, not the spawned copies, so activation toggles the whole path.
	/// </summary>
	private List<GameObject> pedestrians;			//list of forward motion pedestrians prefabs containing the script
	public List<GameObject> pedestrianPrefabs;		//list of different sex, colours, etc forward motion pedestrian prefabs
	public GameObject pedestrianParent;				//game object parent
	private float timer;
	/// <summary>
	/// Car position at the last UpdatePedestrians call, or zero if no car had spawned yet.
	/// </summary>
	private Vector3 lastUpdatePos;

	void Start () 
	{				
		// With no prefabs nothing is spawned and the list stays null. Otherwise each copy is
		// parented to its path and moved to waypoint 0 of that path's container.
		if(pedestrianPrefabs.Count > 0)
		{			
			//set our list
			pedestrians = new List<GameObject>();

			//iterate the pedestrian game object container
			foreach(Transform item in pedestrianParent.transform)
			{
				//instantiate a copy of a random prefab from our list
				GameObject go = Instantiate(pedestrianPrefabs[Random.Range(0,pedestrianPrefabs.Count)]);

				//set it's parent
				go.transform.parent = item;

				//iterate the parent pedestrian path game object
				foreach(Transform t in item)
				{
					//look for the waypoints script
					if(t.GetComponent<SAICWaypointsContainer>() != null)
					{
						//set the copy's position to the first point in the waypoints list
						go.transform.position = t.GetComponent<SAICWaypointsContainer>().waypoints[0].position;
					}
				}
				
				//add the game object to our pedestrian management list
				pedestrians.Add(item.gameObject);
			}	

			//initial update
			UpdatePedestrians();
		}


	}

	void Update () 
	{
		
	}

	//update pedestrians based on management list
	private void UpdatePedestrians()
	{
		//iterate management list
		foreach(GameObject go in pedestrians)
		{
			//check if also player has spawned in and if it is within distance
			if(GamePlayManager.gameManager.myCar != null && Vector3.Distance(GamePlayManager.gameManager.myCar.transform.position, go.transform.position) < 1000)
			{
				//activate
				go.SetActive(true);
			}
			//otherwise do nothing				
		}

		//update last recorded position based on whether the player has spawned
		if(GamePlayManager.gameManager.myCar != null)
		{
			// Paths are only activated here, never deactivated; a path needs the car present and
			// within 1000 units.
			lastUpdatePos = GamePlayManager.gameManager.myCar.transform.position;
		}
		else
		{
			lastUpdatePos = Vector3.zero;
		}
	}
}
