/*
 * Penalises a car entering this lane unless it counts as carrying more than one passenger, which
 * Start takes from whether the selected vehicle is heavy. Each entry deducts coins, adds to the
 * level total, flags the ignored rule and raises the shared damage counter.
 */
using UnityEngine;
using GameFramework.Localisation.ObjectModel;

public class HOVL : MonoBehaviour {
    public LocalisableText reason = new LocalisableText(false, "Maintain HOVL");
    public bool isPassengerMoreThanOne;

    string headlightText = "SWITCH ON YOUR HEADLIGHTS TO AVOID ACCIDENTS!";
    string headlightText1 = "SWITCH YOUR HEADLIGHTS TO HIGH BEAM FOR A CLEAR VIEW OF THE ROAD SIGNS!";

    // Use this for initialization
    void Start () {
        isPassengerMoreThanOne = Cars.instance.isHeavyVehicle;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car" && !isPassengerMoreThanOne)
        {
            if (GamePlayManager.gameManager == null)
                return;

            ScoreManager.UpdateCoinBalance(-(RALVENIXGameConstants.RoadSignsCoinsPenalty));
            RALVENIXGameConstants.totallevelCoinsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;
            if (UIManager.ui != null)
            {
                // The rule counter and the notification both depend on the UI existing, while the
                // coin deduction does not.
                RALVENIXGameConstants.noOfRulesNotFollowed++;
                UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), reason.FormatValue());
            }
            GamePlayManager.gameManager.ignoredRule = true;

            GameConstants.signaldemage++;
            GamePlayManager.gameManager.notificationTime = 5;
        }
    }
}
