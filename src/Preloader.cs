using UnityEngine;

/// <summary>
/// Starts an asynchronous scene load as soon as this object starts.
/// </summary>
public class Preloader : MonoBehaviour {
    AsyncOperation loadOperation;
	// Use this for initialization
	void Start () {
        loadOperation = Application.LoadLevelAsync("");
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
