/*
 * Start, Stop and StartIenumeratoe are all empty. StartIenumeratoe matches the message name
 * MainParker sends to its camera button.
 */
using UnityEngine;

public class CamAutoStop : MonoBehaviour {

	void Start () {
     
	}

    void Stop()
    {
    }
	
    public void StartIenumeratoe()
    {
    }
}
