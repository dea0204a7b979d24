using UnityEngine;

public class ResetLevel : MonoBehaviour {
	
	void Start()
	{
	}
	
	public void Reset()
	{
		// Reloads the current scene by index, discarding all scene state.
		Application.LoadLevel(Application.loadedLevel);
	}
}
