/*
 * Charges the car for exceeding a speed limit that depends on the headlights. Each stay frame
 * picks the night or day limit and reason, and when the speed scaled by 1.3 is above that limit,
 * it deducts the road-sign penalty. It also shows the reason, flags the ignored rule and raises
 * the damage counter.
 */
using UnityEngine;

public class MultipleSpeedLimit : MonoBehaviour
{

    int speedLimit;
    public int daySpeedLimit = 50, nightSpeedLimit = 30;
    bool damageReceived;
    string headlightText = "SWITCH ON YOUR HEADLIGHTS TO AVOID ACCIDENTS!";
    string headlightText1 = "SWITCH YOUR HEADLIGHTS TO HIGH BEAM FOR A CLEAR VIEW OF THE ROAD SIGNS!";
    VehicleControl car;
    string reason;
    public string dayReason = "Maintain the minimum day speed limit!";
    public string nightReason = "Maintain the minimum night speed limit!";
    void Start()
    {
        car = GamePlayManager.gameManager.myCar;
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            if (car == null)
            {
                car = GameObject.FindObjectOfType<VehicleControl>();
                return;
            }

            // The night limit and reason apply while the headlights are on.
            speedLimit = GamePlayManager.gameManager.headlightsON ? nightSpeedLimit : daySpeedLimit;
            reason = GamePlayManager.gameManager.headlightsON ? nightReason : dayReason;
            // With the default night limit 30, speed 24 gives 31.2 and is charged; by day the car
            // must pass about 38.5 to exceed 50.
            if (car.speed * 1.3f > speedLimit && !damageReceived)
            {
                if (GamePlayManager.gameManager == null)
                    return;

                ScoreManager.UpdateCoinBalance(-(RALVENIXGameConstants.RoadSignsCoinsPenalty));
                RALVENIXGameConstants.totallevelCoinsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;
                // Nothing in this class clears damageReceived, so a zone charges at most once
                // while this object exists.
                damageReceived = true;
                if (UIManager.ui != null)
                {
                    RALVENIXGameConstants.noOfRulesNotFollowed++;
                    UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), reason);
                }
                GamePlayManager.gameManager.ignoredRule = true;

                GameConstants.signaldemage++;
                GamePlayManager.gameManager.notificationTime = 5;
            }
        }
    }
}
