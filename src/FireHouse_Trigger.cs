/*
 * Charges the road-sign penalty when the player's car comes to a stop inside this zone, counting
 * it as a rule not followed and showing the reason. The entry handler does nothing, so all the
 * logic runs in OnTriggerStay and OnTriggerExit.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using Prime31;

public class FireHouse_Trigger : MonoBehaviour
{

    VehicleControl vCar;
    bool charged;

    public string reason = "Fire House";
    void Start()
    {
        vCar = GamePlayManager.gameManager.myCar;
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {

        }
    }

    void OnTriggerStay(Collider col)
    {
        // The car reference is fetched lazily if Start ran before the game manager had one, and
        // the frame that fetches it is skipped. The speed tested below is that cached car's, not
        // the entering collider's.
        if (vCar == null)
        {
            vCar = GamePlayManager.gameManager.myCar;
            return;
        }

        // A stopped car is charged once a visit; leaving the zone clears the flag.
        if (col.gameObject.tag == "Car" && vCar.speed <= 1 && !charged)
        {
            charged = true;
            ScoreManager.UpdateCoinBalance(-(RALVENIXGameConstants.RoadSignsCoinsPenalty));
            RALVENIXGameConstants.noOfRulesNotFollowed++;
            UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), reason);
            print("duducted from traffic collider " + col.gameObject.name + " this name " + gameObject.name);
            RALVENIXGameConstants.totallevelCoinsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            charged = false;
        }
    }
}
