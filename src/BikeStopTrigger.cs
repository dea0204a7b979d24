using UnityEngine;

public class BikeStopTrigger : MonoBehaviour {

	public MoveForward myObject;
	public Animator myObjectAnime;
	/// <summary>
	/// The object and its animation stay frozen while the car is inside and resume once it leaves.
	/// </summary>
	void OnTriggerStay(Collider col)
	{
		if(col.gameObject.tag == "Car"){

			myObject.enabled = false;
			myObjectAnime.enabled = false;
		}
	}

	void OnTriggerExit(Collider col){
		if(col.gameObject.tag == "Car"){
			
			myObject.enabled = true;
			myObjectAnime.enabled = true;
		}
	}
}
