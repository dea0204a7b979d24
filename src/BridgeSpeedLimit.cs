using UnityEngine;
using GameFramework.Localisation.ObjectModel;

public class BridgeSpeedLimit : MonoBehaviour
{
    public LocalisableText ReasonMessage;
    public int speedLimit = 50;
    /// <summary>
    /// Set back to true once the violation is charged on exit.
    /// </summary>
    bool isSpeedMaintained = true;

    public string reason
    {
        get { return ReasonMessage.FormatValue().ToUpper(); }
    }
    string headlightText = "SWITCH ON YOUR HEADLIGHTS TO AVOID ACCIDENTS!";
    string headlightText1 = "SWITCH YOUR HEADLIGHTS TO HIGH BEAM FOR A CLEAR VIEW OF THE ROAD SIGNS!";

    /// <summary>
    /// Checked every physics step while inside, so a single step above the limit counts.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            if(GamePlayManager.gameManager == null || GamePlayManager.gameManager.myCar == null)
            {
                return;
            }
            if (GamePlayManager.gameManager.myCar.speed   > speedLimit)
            {
                isSpeedMaintained = false;
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            // One penalty per exit. Coins and the level total are always updated, but the rule
            // count only when the UI exists.
            if (!isSpeedMaintained)
            {
                isSpeedMaintained = true;
                ScoreManager.UpdateCoinBalance(-RALVENIXGameConstants.RoadSignsCoinsPenalty);
                RALVENIXGameConstants.totallevelCoinsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;

                if (UIManager.ui != null)
                {
                    RALVENIXGameConstants.noOfRulesNotFollowed++;
                    UIManager.ui.ShowRewardPenaltyNotification(-RALVENIXGameConstants.RoadSignsCoinsPenalty, reason);
                }
                GamePlayManager.gameManager.ignoredRule = true;
                GameConstants.signaldemage++;
                GamePlayManager.gameManager.notificationTime = 5;
            }
        }

    }
}
