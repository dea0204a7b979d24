/*
 * Counts calls in PlayerPrefs and shows the rate-us popup once the count reaches 4. Calls one to
 * four raise the counter from 0 to 4, and every later call shows the popup without counting.
 */
using UnityEngine;

public class rateuscount : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
    public static void ShowRateUsPopUps()
    {
        if (PlayerPrefs.GetInt("ratecounter") >= 4)
        {
            GameConstants.ShowRateUsPopUp();
        }
        else
        {
            PlayerPrefs.SetInt("ratecounter", (PlayerPrefs.GetInt("ratecounter") + 1));
        }
    }
}
