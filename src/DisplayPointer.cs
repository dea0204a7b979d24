using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Turns this object to face a given transform for five seconds, with the arrow visuals shown for
/// that time.
/// </summary>
public class DisplayPointer : MonoBehaviour {

	public GameObject pointingArrows;
	Transform _target;
	bool lookat;

	// Use this for initialization
	void Start () {
		pointingArrows.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		if(_target != null && lookat) {
			// Runs every frame while the coroutine keeps lookat set, so the pointer follows a
			// moving target.
			transform.LookAt(_target.transform.position);
		}
	}

	public void EnablePointer(Transform target) {
		pointingArrows.SetActive(true);
		_target = target;
		// Started by name, so StopCoroutine("directToward") stops an earlier one and the five seconds start again.
		StopCoroutine("directToward");
		StartCoroutine("directToward");
	}

	IEnumerator directToward() {
		lookat = true;
		yield return new WaitForSeconds(5f);
		lookat = false;
		pointingArrows.SetActive(false);
	}
}
