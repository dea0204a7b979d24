using UnityEngine;

public class ParkedCarsContainer : MonoBehaviour {

	public static ParkedCarsContainer instance;
	public GameObject[] allCars;

    void Awake()
	{
		// The first instance survives scene loads, and any later copy destroys itself.
		if(instance == null){
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else if( instance != this)
			Destroy (gameObject);
	}
}
