// The turn detector of a OneWay turn restriction: active while the car is inside it, so that the restriction beyond it
// charges only a car that came through this turn.
using UnityEngine;

public class TurnRestriction : MonoBehaviour
{
    public bool isActive;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            isActive = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            isActive = false;
        }
    }
}
