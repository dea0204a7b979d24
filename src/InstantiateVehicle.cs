/*
 * Spawns a prefab loaded by name from Resources under CarsPrefab, at this transform's position and
 * rotation.
 */
using UnityEngine;

public class InstantiateVehicle : MonoBehaviour
{
	public InstantiateVehicle()
	{
		
	}

	public void InstantiateVehiclePrefab(string name)
	{
		var VehiclePrefab = Instantiate(Resources.Load("CarsPrefab/"+name), transform.position, transform.rotation) as GameObject;
		
	}
	
}
