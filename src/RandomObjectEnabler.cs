/*
 * Draws a fresh random index for each object and enables the object only when the draw matches its
 * own position, so how many end up active varies from run to run.
 */
using UnityEngine;

public class RandomObjectEnabler : MonoBehaviour {
    public GameObject[] ObjectList;
    // Use this for initialization
    void Start () {
	    
        for (int i = 0; i < ObjectList.Length; i++)
        {
            ObjectList[i].SetActive(((i == Random.Range(0, ObjectList.Length)) ? true : false));
               
        }
	}
	
	
}
