/*
 * Fines the player for entering a traffic signal zone while it is red. A trigger with detect set
 * marks the detector's TrafficDetector red when a car passes. A trigger without detect charges the
 * coin penalty, counts a broken rule and shows the reason if its own isRed is set. OnEnable clears
 * isRed.
 */
using UnityEngine;

public class TrafficDetector : MonoBehaviour {
    public string InstructorMsg;
    bool causedDamage;
    [HideInInspector]
    public bool right, left;
    string msg;

    public string reason = "Don't break the traffic signal!";
    
    public bool isRed;
    public bool detect;
    public bool showPhotoEnforced;
    public GameObject detector;


    void Start () {
        causedDamage = false;
    }
    void OnEnable()
    {
        // Each time the object is enabled, the red state starts cleared, so only a later car
        // passing a detect trigger sets it again.
        isRed = false;

    }
	void OnTriggerEnter(Collider col)
    {
        
        if(col.tag == "Car")
        {
            var dir = (col.gameObject.transform.position - gameObject.transform.position).normalized;

            if (detect)
            {
                // GetComponentInParent checks the detector object itself before its parents, so
                // detector can point straight at the zone to mark.
                detector.GetComponentInParent<TrafficDetector>().isRed = true;
            }
         
            if(isRed  )
            {
                // A trigger with detect set is never fined, even when it is red itself.
                if(!detect)
                {
                    ScoreManager.UpdateCoinBalance(-RALVENIXGameConstants.TrafficSignalsCoinsPenalty);
                    RALVENIXGameConstants.noOfRulesNotFollowed++;
                
                    UIManager.ui.ShowRewardPenaltyNotification(-RALVENIXGameConstants.TrafficSignalsCoinsPenalty, reason);

                    print("duducted from traffic collider " + col.gameObject.name + " this name " + gameObject.name);

                    GameConstants.signaldemage++;

                    GamePlayManager.gameManager.notificationTime = 1;

                    if (showPhotoEnforced)
                    {
                        ScreenshotEffect();
                    }
                }
            }
        }
    }

    void ScreenshotEffect()
    {
    }
}
