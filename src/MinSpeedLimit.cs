/*
 * Charges the car for going too slowly inside the zone. When its speed scaled by 1.3 is under
 * speedLimit, it deducts the road-sign penalty, adds it to the level total and shows a localised
 * reason. It then flags the ignored rule, raises the damage counter, refreshes the damage UI and
 * ends the game if damage is gone and revive is off. damageReceived allows one charge per visit
 * and is cleared on exit.
 */
using UnityEngine;
using GameFramework.Localisation.ObjectModel;

public class MinSpeedLimit : MonoBehaviour {

    public int speedLimit = 50;
    public string msg1, msg2;
    bool damageReceived;
    string[] texts = new string[] { "Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt."};
    public bool isDontBlockRoad, slowTraffic;
    public LocalisableText reason = new LocalisableText(false, "Maintain the speed limit!");
    public LocalisableText SlowTrafficreason = new LocalisableText(false, "Slow traffic keep right!");
    public LocalisableText Blockreason = new LocalisableText(false, "Don't block the box!");
    string headlightText = "SWITCH ON YOUR HEADLIGHTS TO AVOID ACCIDENTS!";
    string headlightText1 = "SWITCH YOUR HEADLIGHTS TO HIGH BEAM FOR A CLEAR VIEW OF THE ROAD SIGNS!";
    VehicleControl car;

    void Start()
    {
        car = GamePlayManager.gameManager.myCar;
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            // Falls back to the first VehicleControl in the scene when the game manager gave none,
            // skipping this frame.
            if (car == null)
            {
                car = GameObject.FindObjectOfType<VehicleControl>();
                return;
            }

            // With the default limit 50, speed 38 gives 49.4 and is charged, while speed 39 gives
            // 50.7 and passes.
            if (car.speed * 1.3f < speedLimit && !damageReceived)
            {
                if (GamePlayManager.gameManager == null)
                    return;
                CustomPlayerController controller = GamePlayManager.gameManager.myCar.GetComponent<CustomPlayerController>();

                ScoreManager.UpdateCoinBalance(-(RALVENIXGameConstants.RoadSignsCoinsPenalty));
                RALVENIXGameConstants.totallevelCoinsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;

                // The reason is picked in order: slowTraffic first, then isDontBlockRoad, then the
                // general message. With no UI, none is shown and the rule counter is not raised.
                if (UIManager.ui != null && slowTraffic)
                {
                    RALVENIXGameConstants.noOfRulesNotFollowed++;
                    UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), SlowTrafficreason.FormatValue());
                }
                else if (UIManager.ui != null && isDontBlockRoad)
                {
                    RALVENIXGameConstants.noOfRulesNotFollowed++;
                    UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), Blockreason.FormatValue());
                }
                else if (UIManager.ui != null)
                {
                    RALVENIXGameConstants.noOfRulesNotFollowed++;
                    UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), reason.FormatValue());
                }

                GamePlayManager.gameManager.ignoredRule = true;

                GameConstants.signaldemage++;
                GamePlayManager.gameManager.notificationTime = 5;

                damageReceived = true;

                if (UIManager.ui != null)
                {
                    UIManager.ui.UpdateDamage();
                }

                // Only the frame that charged reaches this check, so staying in the zone
                // afterwards does not set the lose state again.
                if (GamePlayManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn) //if car is out of damage then GAMELOOSE
                {
                    GamePlayManager.gameManager.currentGameState = GamePlayManager.AllGameStates.GAMELOSE;
                    print("death from here");
                }
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            damageReceived = false;
        }
    }
}
