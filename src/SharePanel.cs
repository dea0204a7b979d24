/*
 * A component with empty Start and Update, so it adds no behavior.
 */
using Prime31;
using UnityEngine;

public class SharePanel : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
		
	}

}
