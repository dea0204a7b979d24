using UnityEngine;

public class RateUsButton : MonoBehaviour {


	// Use this for initialization
	public void Start () {
		// Hidden, along with the first StarsRequired found, when dynamic rate-us is off or "rated"
		// equals 1.
		if (!GameConstants.dynamic_rateus) {
            
           if( FindObjectOfType<StarsRequired>() != null)
            {
                FindObjectOfType<StarsRequired>().gameObject.SetActive(false);
            }
			print ("here");
			this.gameObject.SetActive(false);
		}
		if (PlayerPrefs.GetInt ("rated") == 1) {
            if (FindObjectOfType<StarsRequired>() != null)
            {
                FindObjectOfType<StarsRequired>().gameObject.SetActive(false);
            }
			this.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
