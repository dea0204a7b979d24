/*
 * Shows this object for two seconds and then hides it again. The coroutine is started by name, so
 * it can also be stopped by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TickmarkScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
    public void showTickMark()
    {
        StartCoroutine("show");
    }

    IEnumerator show()
    {
        gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);

    }
}
