// The player car's crashes: a hit on anything solid while driving takes the impact speed (km/h) off the car's health,
// a pedestrian (or train) all of it; at none the level is lost, unless revive is on in Settings. A rule trigger that has
// just charged the car sets noDamage, and the hit that goes with it is not charged again.
using UnityEngine;

public class CustomPlayerController : MonoBehaviour
{
    [HideInInspector]
    public bool noDamage;
    // Bumps slower than this (km/h) do no damage.
    public float minHitSpeed = 5f;

    void OnCollisionEnter(Collision collision)
    {
        GamePlayManager gm = GamePlayManager.gameManager;
        float hitSpeed = collision.relativeVelocity.magnitude * 3.6f;
        if (gm == null || gm.currentGameState != GamePlayManager.AllGameStates.INGAME || hitSpeed < minHitSpeed)
        {
            return;
        }
        // Hitting a pedestrian (or a train) ends the level, with that cause on the result screen.
        SmartPedestrian walker = collision.collider.GetComponentInParent<SmartPedestrian>();
        if (walker != null)
        {
            if (walker.isTrain) RALVENIXGameConstants.gameOverByTrains = true;
            else RALVENIXGameConstants.gameOverByPedestrian = true;
            gm.currentDamage = 0;
            noDamage = false;
        }
        if (noDamage)
        {
            noDamage = false;
            return;
        }
        gm.currentDamage -= Mathf.CeilToInt(hitSpeed);
        if (UIManager.ui != null)
        {
            UIManager.ui.UpdateDamage();
        }
        if (gm.currentDamage <= 0 && !GameConstants.isReviveOn)
        {
            gm.currentGameState = GamePlayManager.AllGameStates.GAMELOSE;
        }
    }
}
