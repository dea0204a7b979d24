using UnityEngine;

public class BrakeFailEndZone : MonoBehaviour
{
    public float StopSpeedThreshold = 0.5f;

    bool isStopped;

    void OnTriggerStay(Collider col)
    {
        if (!GamePlayManager.gameManager.myCar)
            return;
        if (col.gameObject.tag == "Car")
        {
            // isStopped makes the win fire once, on the first frame inside the zone at or below
            // the threshold.
            if (GamePlayManager.gameManager.myCar.speed <= StopSpeedThreshold && !isStopped)
            {
                isStopped = true;
                GamePlayManager.gameManager.WinTheGame();
            }
        }
    }
}
