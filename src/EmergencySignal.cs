/*
 * Charges the road-sign coin penalty when the car lingers inside this zone. Entering starts a
 * timer that Update advances by frame time, and the first OnTriggerStay after it passes waitTime
 * deducts coins and shows a notification with the localised reason. Leaving the zone resets the
 * timer and the flag.
 */
using UnityEngine;
using GameFramework.Localisation.ObjectModel;

public class EmergencySignal : MonoBehaviour {
    public LocalisableText Reason;
    bool startTimer;
    bool isTriggered;
    float timer;
    public float waitTime = 2;

    /// <summary>
    /// The localisable text is formatted on every read, so each notification formats it afresh.
    /// </summary>
    public string reason {
        get {
            return Reason.FormatValue();
        }
    }

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		if (startTimer)
        {
            timer += Time.deltaTime;
        }
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            startTimer = true;
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            // With waitTime 2, a car that stays 2.1 seconds is charged once; isTriggered blocks
            // repeats until the car exits.
            if (timer > waitTime && !isTriggered)
            {
                isTriggered = true;
                ScoreManager.UpdateCoinBalance(-(RALVENIXGameConstants.RoadSignsCoinsPenalty));
                RALVENIXGameConstants.totallevelCoinsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;
                UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), reason);
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            startTimer = false;
            isTriggered = false;
            timer = 0;
        }
    }
}
