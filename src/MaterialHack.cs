/*
 * Assigns material m to this object's Projector and MeshRenderer at Start. Each assignment has its
 * own try, so a missing component logs a warning and the other still receives m.
 */
using System;
using UnityEngine;

public class MaterialHack : MonoBehaviour {
    public Material m;

	void Start () {
		try
		{
			GetComponent<Projector>().material = m;
		}
		catch (Exception e)
		{
			Debug.LogWarning("No projector found. Error: " + e);

		}

		try
		{
            GetComponent<MeshRenderer>().material = m;
		}
		catch (Exception e)
		{
			Debug.LogWarning("No mesh renderer found. Error: " + e);

		}
	}
	
	void Update () {
	}
}
