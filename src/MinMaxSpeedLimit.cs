/*
 * Enforces a speed band on the car while it is inside the zone. When the car's speed doubled falls
 * outside minSpeedLimit to maxSpeedLimit, it deducts the road-sign penalty and shows either the
 * road-blocking or the general localised reason. It also flags the ignored rule, raises the damage
 * counter and refreshes the damage UI. damageReceived limits this to one charge per visit and is
 * cleared on exit; after a charge, a car with no damage left ends the game unless revive is on.
 */
using UnityEngine;
using GameFramework.Localisation.ObjectModel;

public class MinMaxSpeedLimit : MonoBehaviour
{

    public int minSpeedLimit = 30;
    public int maxSpeedLimit = 80;

    public string msg1, msg2;
    bool damageReceived;
    string[] texts = new string[] { "Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt." };
    public bool isDontBlockRoad;
    public LocalisableText blockreason = new LocalisableText(false, "Don't block the road!");
    string headlightText = "SWITCH ON YOUR HEADLIGHTS TO AVOID ACCIDENTS!";
    string headlightText1 = "SWITCH YOUR HEADLIGHTS TO HIGH BEAM FOR A CLEAR VIEW OF THE ROAD SIGNS!";
    VehicleControl car;
    public LocalisableText reason;
    void Start()
    {
        car = GamePlayManager.gameManager.myCar;
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            // If Start found no car in the game manager, the first VehicleControl in the scene is
            // used instead and this frame is skipped.
            if (car == null)
            {
                car = GameObject.FindObjectOfType<VehicleControl>();
                return;
            }

            // The doubled speed is what is compared. Speed 20 gives 40, inside the default 30 to
            // 80 band; speed 10 gives 20 and speed 45 gives 90, and both are charged.
            if (car.speed * 2 < minSpeedLimit || car.speed * 2 > maxSpeedLimit)
            {
                if (!damageReceived)
                {
                    if (GamePlayManager.gameManager == null)
                        return;
                    CustomPlayerController controller = GamePlayManager.gameManager.myCar.GetComponent<CustomPlayerController>();

                    ScoreManager.UpdateCoinBalance(-(RALVENIXGameConstants.RoadSignsCoinsPenalty));
                    RALVENIXGameConstants.totallevelCoinsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;

                    // isDontBlockRoad chooses the road-blocking message; either way, the rule
                    // counter only rises when the UI exists.
                    if (UIManager.ui != null &&isDontBlockRoad)
                    {
                        RALVENIXGameConstants.noOfRulesNotFollowed++;
                        UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), blockreason.FormatValue());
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

                    if (GamePlayManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn) //if car is out of damage then GAMELOOSE
                    {
                        GamePlayManager.gameManager.currentGameState = GamePlayManager.AllGameStates.GAMELOSE;
                        print("death from here");
                    }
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
