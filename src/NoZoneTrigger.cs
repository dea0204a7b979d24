/*
 * Penalises the car for entering a keep-away zone and again for staying in it too long. Entry
 * charges at once; the first stay frame then starts the timer that Update advances. Once the timer
 * passes waitTime a second charge is made, and exit resets the timer and the flag.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using Prime31;

public class NoZoneTrigger : MonoBehaviour
{
    bool startTimer;
    bool isTriggered;
    float timer;
    public float waitTime = 2;
    public string reason = "MAINTAIN DISTANCE FROM THE Truck!";

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (startTimer)
        {
            timer += Time.deltaTime;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            // The level deduction total is not changed.
            ScoreManager.UpdateCoinBalance(-RALVENIXGameConstants.RoadSignsCoinsPenalty);
            UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), reason);
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            if (!startTimer)
            {
                startTimer = true;
            }
            // With waitTime 2, entering and staying 2.1 seconds costs two penalties, and each
            // re-entry starts over. This charge also leaves the level deduction total unchanged.
            if (timer > waitTime && !isTriggered)
            {
                isTriggered = true;
                ScoreManager.UpdateCoinBalance(-RALVENIXGameConstants.RoadSignsCoinsPenalty);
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
