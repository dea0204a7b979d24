using UnityEngine;

/// <summary>
/// Faces each waypoint in turn and loops the path. Movement itself comes from MoveForward, which
/// this script pauses while the car is over 100 units away.
/// </summary>
public class SmartPedestrian : MonoBehaviour {
	public SAICWaypointsContainer waypointsContainer;	// path containing a list of waypoints to follow
	private Animator anim;
	private int currentWaypoint=0;		//index of the waypoint currently being followed

	private bool triggered;
	public float timer;

	public bool isTrain;
	
	/// <summary>
	/// The waypoints container is taken from the siblings under the same parent. If several
	/// siblings have one, the last one found wins.
	/// </summary>
	void Start(){
		//grab our waypoints container		
		foreach(Transform item in transform.parent){
			if(item.GetComponent<SAICWaypointsContainer>()!=null){
				waypointsContainer=new SAICWaypointsContainer();
				waypointsContainer = item.GetComponent<SAICWaypointsContainer>();
			}
		}
		
		MoveTowards(waypointsContainer.waypoints[currentWaypoint].position);		
		if(!isTrain){
			anim = GetComponent<Animator>();
			anim.Play("Walk");
		}
	}

	void Update () {
		//if the timer is running
		if(timer>0){
			//and the car is within distance, start to move
			timer-=Time.deltaTime;
			// Resume only once the car is within 100 units; otherwise re-arm for another
			// one-second check.
			if(timer<=0){
				if(Vector3.Distance(GamePlayManager.gameManager.myCar.transform.position, transform.position)<100){					
					GetComponent<MoveForward>().enabled=true;
					GetComponent<Animator>().enabled=true;
					foreach(Transform item in transform){
						item.gameObject.SetActive(true);
					}
				}else{
					timer=1;
				}
			}
		}else{	
			//if we are close to a waypoint, advance along the internal waypoints
			if(Vector3.Distance(transform.position, waypointsContainer.waypoints[currentWaypoint].position)<1){			
				//increment by 1	
				currentWaypoint++;						
				//reset to zero if we have got to the end of our waypoints list
				if(currentWaypoint>waypointsContainer.waypoints.Count-1){
					currentWaypoint=0;
				}
				//start moving toawrds the next one
				MoveTowards(waypointsContainer.waypoints[currentWaypoint].position);
			}
		}


		// While the car stays beyond 100 units this resets the timer every frame, so movement
		// resumes about one second after the car comes back in range. Trains are never paused.
		if(Vector3.Distance(GamePlayManager.gameManager.myCar.transform.position, transform.position)>100 && !isTrain){
			//too far from the car, pause and check again later
			GetComponent<MoveForward>().enabled=false;
			GetComponent<Animator>().enabled=false;
			foreach(Transform item in transform){
				item.gameObject.SetActive(false);
			}
			timer=1;
		}
	}

	//face a given destination
	private void MoveTowards (Vector3 Destination)
	{
		transform.LookAt(Destination);
	}
}
