using UnityEngine;

/// <summary>
/// Starts an asynchronous scene load as soon as this object starts.
/// </summary>
public class Preloader : MonoBehaviour {
    AsyncOperation loadpre;
	// Use this for initialization
	void Start () {
        loadpre = Application.LoadLevelAsync("");
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
