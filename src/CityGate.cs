using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Swaps streamed scenes on entry: after 1 second it unloads levelToUnload, then additively loads
/// levelToLoad.
/// </summary>
public class CityGate : MonoBehaviour
{
	public bool isTriggered = false;
	public bool isTrigger = false;
	public bool instantGameOver = false;
	public string levelToLoad;
	public string levelToUnload;
	string[] texts = new string[]{ "Careful! You’ll ruin the car.","Ouch! We could’ve gotten hurt."};
	bool tunnelLoaded = false;

	public string msg1;
	public string msg2;
	Image loader;

	public bool used = false;

	public string commonSceneName; // to be loaded, with preloader image animation

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H) && GetLoadedSceneByName("roadsignsnight") && GetLoadedSceneByName(levelToLoad))
        {
            SceneManager.UnloadScene("roadsignsnight");
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(levelToLoad));// to deal with a bug when shadows are not rendered
        }
		if(!tunnelLoaded && Input.touchCount == 4 ){
			LoadCity();
			tunnelLoaded = true;
		}
    }

    /// <summary>
    /// Only scenes currently loaded count, matched by name.
    /// </summary>
    public bool GetLoadedSceneByName(string name)
	{
		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			if (SceneManager.GetSceneAt(i).name == name)
			{
				return true;
			}
		}
		return false;
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            Invoke("LoadCity", 1);

			// The loader animation runs only if the target is not yet loaded. It starts at 0.3 s
			// and unloads 1.5 s later.
			if(!GetLoadedSceneByName(levelToLoad) && levelToLoad != string.Empty)
				Invoke("StartAnime",.3f);
        }
    }

    void StartAnime()
    {
		if(!GetLoadedSceneByName("Loader"))
			Application.LoadLevelAdditive("Loader");
		Invoke("StopAnime",1.5f);

    }
    void StopAnime()
	{
		if(GetLoadedSceneByName("Loader"))
			SceneManager.UnloadScene("Loader");
	}

    void LoadCity()
    {
		// An empty name skips that step, and the loaded checks avoid double loads or unloads.
		if (GetLoadedSceneByName(levelToUnload) && levelToUnload != string.Empty)
            SceneManager.UnloadScene(levelToUnload);
		if(!GetLoadedSceneByName(levelToLoad) && levelToLoad != string.Empty )
        	Application.LoadLevelAdditive (levelToLoad);
    }
    void OnTriggerExit(Collider col)
    {
        // A child with isTrigger clears its parent gate's flag. Otherwise the gate clears its own.
        if (col.gameObject.tag == "Car" && isTrigger)
        {
            transform.parent.GetComponent<CityGate>().isTriggered = false;
        }
        if (col.gameObject.tag == "Car" && !isTrigger)
        {
            isTriggered = false;
        }
    }
}
