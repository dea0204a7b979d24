using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using Prime31;

/// <summary>
/// No parking zone that charges the car while it is stopped inside.
/// </summary>
public class NoParkingLane : MonoBehaviour
{
    VehicleControl vCar;

    public string reason = "No Parking!";
    void Start()
    {
        vCar = GamePlayManager.gameManager.myCar;
    }

    void OnTriggerStay(Collider col)
    {
        // If the car is not ready in Start, it is fetched here and this frame is skipped.
        if (vCar == null)
        {
            vCar = GamePlayManager.gameManager.myCar;
            return;
        }

        // This has no once-only flag, so a stopped car is charged on every physics step it stays
        // inside.
        if (col.gameObject.tag == "Car" && vCar.speed <= 1)
        {
            ScoreManager.UpdateCoinBalance(-(RALVENIXGameConstants.RoadSignsCoinsPenalty));
            RALVENIXGameConstants.noOfRulesNotFollowed++;
            UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), reason);
            print("duducted from traffic collider " + col.gameObject.name + " this name " + gameObject.name);
            RALVENIXGameConstants.totallevelCoinsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;
        }
    }
}
