/*
 * Applies a family of road-sign rules to the car, chosen by the flags set on each instance. A
 * child instance marked isTrigger only sets or clears its parent's isTriggered while the car is
 * inside it. The parent charges on car entry only when that flag is clear, calling Damage, which
 * deducts coins and picks one message by flag order. Damage also handles instant game over,
 * refreshes the damage UI and switches to the lose state when damage runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFramework.Localisation.ObjectModel;
using Prime31;

public class OneWay : MonoBehaviour
{
    
    bool rewarded;
    /// <summary>
    /// isTriggered is public so the child instance with isTrigger can set it on its parent;
    /// isTrigger instances never charge themselves.
    /// </summary>
    public bool isTriggered, isTrigger, instantGameOver, isTurnRestriction, isCentralLane, isDoNotPass, isNoUTurn;
    public TurnRestriction myTurnDetector;
    public bool isTurnOnlyLane, isCenterOnlyLane, keepRight, isNoLeftTurnAcrossTracks, isDontDriveonTracks;
    public bool isStopSign, isTrafficSignal;
    public string msg1, msg2;
    public LocalisableText overtakeMessage = new LocalisableText(false, "Overtaking not allowed on this road!");
    public LocalisableText bikeLaneMessage = new LocalisableText(false, "This is a Bikelane!");
    public LocalisableText roadsignMessage = new LocalisableText(false, "Road Sign not followed!");

    string[] texts = new string[] { "Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt."};
    public UnityEngine.Events.UnityEvent OnBreakingSignal = new UnityEngine.Events.UnityEvent();
    string headlightText = "SWITCH ON YOUR HEADLIGHTS TO AVOID ACCIDENTS!";
    string headlightText1 = "SWITCH YOUR HEADLIGHTS TO HIGH BEAM FOR A CLEAR VIEW OF THE ROAD SIGNS!";

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car" && isTrigger)
        {
            // A car already inside the child collider when it reaches the parent is exempt,
            // because the parent's check below needs isTriggered clear.
            transform.parent.GetComponent<OneWay>().isTriggered = true;
        }
        if (col.gameObject.tag == "Car" && !isTriggered && !isTrigger && !rewarded)
        {
            CustomPlayerController controller = GamePlayManager.gameManager.myCar.GetComponent<CustomPlayerController>();
            
            // Ordinary signs charge once for this object's lifetime; turn-restriction signs leave
            // rewarded clear so they can charge on every entry.
            if (!isTurnRestriction) {
                rewarded= true;
            }

            GamePlayManager.gameManager.ignoredRule = true;
			if (GamePlayManager.gameManager == null)
				return;
            // A turn restriction only calls Damage while its detector is active, yet the damage
            // counter and the controller's noDamage flag below are set either way.
            if (!isTurnRestriction)
            {
                Damage();
            }
            else if (myTurnDetector.isActive)
            {
                Damage();
            }
            GameConstants.signaldemage++;
            print("taking signal damage");
            controller.noDamage = true;
        }
    }

    /// <summary>
    /// Shared penalty step that sets a five-second notification time. Outside free mode, it deducts
    /// the penalty and shows the first matching message: central lane, turn restriction,
    /// do-not-pass, no U-turn, turn-only lane, center-only lane and keep right, then the bike-lane,
    /// track and signal cases.
    /// </summary>
    void Damage()
    {
        GamePlayManager.gameManager.notificationTime = 5;
        if (!GamePlayManager.gameManager.isFreeMode)
        {
            ScoreManager.UpdateCoinBalance(-(RALVENIXGameConstants.RoadSignsCoinsPenalty));
            RALVENIXGameConstants.totallevelCoinsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;
            if (isCentralLane) {
                RALVENIXGameConstants.noOfRulesNotFollowed++;
                UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), "Central lane restrictions not followed!");
                print("central "+ transform.parent.name);
            }
            else if (isTurnRestriction)
            {
                RALVENIXGameConstants.noOfRulesNotFollowed++;
                UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), "Turn restrictions not followed!");
            }
            else if (isDoNotPass)
            {
                RALVENIXGameConstants.noOfRulesNotFollowed++;
                UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), overtakeMessage.FormatValue());
            }
            else if (isNoUTurn)
            {
                RALVENIXGameConstants.noOfRulesNotFollowed++;
                UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), "U-Turn not allowed here!");
            }
            else if (isTurnOnlyLane)
            {
                RALVENIXGameConstants.noOfRulesNotFollowed++;
                UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), "Turn only lane not followed!");
            }
            else if (isCenterOnlyLane)
            {
                RALVENIXGameConstants.noOfRulesNotFollowed++;
                UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), "Center Lane only!");
            }
            else if (keepRight)
            {
                RALVENIXGameConstants.noOfRulesNotFollowed++;
                UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), "Keep right not followed!");
            }
            else if (!isStopSign && !isNoLeftTurnAcrossTracks && !isDontDriveonTracks && !isTrafficSignal)
            {
                RALVENIXGameConstants.noOfRulesNotFollowed++;
                UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), bikeLaneMessage.FormatValue());
            }
            else if (isNoLeftTurnAcrossTracks)
            {
                RALVENIXGameConstants.noOfRulesNotFollowed++;
                UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), "No Left Turn Across Tracks!");
            }
            else if (isDontDriveonTracks)
            {
                RALVENIXGameConstants.noOfRulesNotFollowed++;
                UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), "Don't Drive on Tracks!");
            }
            else if (isTrafficSignal)
            {
                RALVENIXGameConstants.noOfRulesNotFollowed++;
                UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), "Signal not followed!");
                // Deactivating the parent also switches off this object as its child, and
                // listeners on OnBreakingSignal run afterwards.
                transform.parent.gameObject.SetActive(false);
				OnBreakingSignal.Invoke();
            }
            else
            {
                // Only reached when isStopSign is the one flag left set, as every other
                // combination is caught above.
                RALVENIXGameConstants.noOfRulesNotFollowed++;
                if (UIManager.ui)
                {
                    UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), roadsignMessage.FormatValue());
                }
                transform.parent.gameObject.SetActive(false);
            }
        }

        // Instant game over applies even in free mode, forcing damage to zero so the check below
        // sets the lose state unless revive is on.
        if (instantGameOver)
        {
            GamePlayManager.gameManager.currentDamage = 0;
        }

        if (UIManager.ui)
        {
            UIManager.ui.UpdateDamage();
        }

        if (GamePlayManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn) //if car is out of damage then GAMELOOSE
        {
            GamePlayManager.gameManager.currentGameState = GamePlayManager.AllGameStates.GAMELOSE;
            print("death from here");
        }
    }

    void OnTriggerExit(Collider col)
    {
        // A child clears its parent's flag on exit, and the parent's own exit clears its flag too,
        // so either collider leaving lets the next entry be judged.
        if (col.gameObject.tag == "Car" && isTrigger)
        {
            transform.parent.GetComponent<OneWay>().isTriggered = false;
        }
        if (col.gameObject.tag == "Car" && !isTrigger)
        {
            isTriggered = false;
        }
    }
}
