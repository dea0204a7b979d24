using UnityEngine;
using System.Collections;

public class ParkCheck : MonoBehaviour {
	private MainParker mp;
	private Rigidbody r;

	public bool checkForAi;
	VehicleControl car;
	void Start () {
		mp = gameObject.GetComponentInParent<MainParker>();
		count = 0;

		car = GamePlayManager.gameManager.myCar;
	}
	
	void OnTriggerEnter(Collider c){
		if (c.gameObject.tag == "Car") {

			if(r == null)
				r = c.gameObject.GetComponentInParent<Rigidbody>();
			// mp.checks is shared by sibling checks and counts how many currently hold the car.
			// Exits decrement it.
			mp.checks++;
			// Without a checkpoint, all four must hold the car before velocity polling starts.
			// With one, a single check starts full parking.
			if(mp.checks == 4 && !mp._checkpoint){
				StopCoroutine("CheckVelo");
				StartCoroutine(CheckVelo(r));
			}
			else if(mp.checks == 1 && mp._checkpoint){
				StartCoroutine( mp.fullParked());
			} 
		}
		else if(c.gameObject.tag == "Obstacles" && checkForAi )
		{

			count++;
			if(count == 1)
				StartCoroutine(_AIWon());
		}

	}
	void OnTriggerStay(Collider c){
		if(c.gameObject.tag == "Car" && !mp._checkpoint){
			transform.parent.GetComponent<MainParker>().SingleColliderPark();


		}
	}
	/// <summary>
	/// Restarts itself every 0.1 s while all four hold the car. It sets noVelo once speed is below
	/// 0.4.
	/// </summary>
	IEnumerator CheckVelo(Rigidbody r){
		if(mp.checks == 4){
			if(r.velocity.magnitude < 0.4f){
				mp.noVelo = true;
			}
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(CheckVelo(r));

		}
	}
	void OnTriggerExit(Collider c){
		if (c.gameObject.tag == "Car") {
		
			mp.checks--;
		}
	}

	/// <summary>
	/// Static, so the obstacle count is shared by every ParkCheck.
	/// </summary>
	public static int count = 0;
	IEnumerator _AIWon()
	{
		yield return new WaitForSeconds(1.8f);
		mp.AIwin();
	}
}
