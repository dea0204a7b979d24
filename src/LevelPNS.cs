/*
 * Keeps a single persistent instance across scene loads; any later copy destroys itself, and the
 * instance holds the pnsObj reference.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelPNS : MonoBehaviour {
    public static LevelPNS instance;
    public GameObject pnsObj;
    void Awake(){
		if(instance == null){
			DontDestroyOnLoad(this.gameObject);
			instance = this;
		}
		else if(instance != this){
			Destroy(this.gameObject);
		}
	}

    void OnLevelWasLoaded(int level){
        
    }

	void Start () {
		
	}

	void Update () {

		
	}
}
