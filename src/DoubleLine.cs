/*
 * Penalises the player's car once for crossing a double line. On the first entry of a collider
 * tagged "Car", it flags the ignored rule, raises the shared damage counter and refreshes the
 * damage UI. Outside free mode it also deducts the road-sign coin penalty, adds it to the level's
 * deducted total and deactivates this object.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using Prime31;

public class DoubleLine : MonoBehaviour
{
    int damageCoolDown = 2;
    bool damageDone;

    public string msg1, msg2;
    string[] texts = new string[] { "Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt." };
    string reason = "Double line crossed!";
    string headlightText = "SWITCH ON YOUR HEADLIGHTS TO AVOID ACCIDENTS!";
    string headlightText1 = "SWITCH YOUR HEADLIGHTS TO HIGH BEAM FOR A CLEAR VIEW OF THE ROAD SIGNS!";
    string stayInLaneText = "You are not allowed to change lanes here!";
    string donotDriveOnShoulderText = "Do not drive on Shoulder!";
    string laneDividerReason = "Do not cross road divider!";

    public bool isStayInLane, isDontDriveOnShoulder,isDividerSign,isDividerSign2;

    /// <summary>
    /// Outside free mode, damageDone is set and the object is switched off, so one crossing costs
    /// the penalty once. In free mode neither happens, so each new entry raises the damage counter
    /// again.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.tag == "Car" && !damageDone)
        {
            
            {
                GamePlayManager.gameManager.ignoredRule = true;
                GameConstants.signaldemage++;
                GamePlayManager.gameManager.notificationTime = 5;
                if (UIManager.ui != null)
                {
                    UIManager.ui.UpdateDamage();
                }
                if (!GamePlayManager.gameManager.isFreeMode)
                {
                    ScoreManager.UpdateCoinBalance(-(RALVENIXGameConstants.RoadSignsCoinsPenalty));
                    print("duducted from double line " + col.gameObject.name+ " this name " + gameObject.name);
                    damageDone = true;
                    RALVENIXGameConstants.totallevelCoinsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;
                    gameObject.SetActive(false);
                }
            }
        }
    }

    void ResetDamage()
    {
        damageDone = false;
    }
}
