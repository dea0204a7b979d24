/*
 * Stops AI cars that enter this trigger heading along its right axis and have followSignal set, by
 * freezing their rigidbody position and disabling their script. OnDisable releases the car. Only
 * the car that entered last is held, so only that car is released.
 */
using UnityEngine;

public class SmartAICarFollowSigns : MonoBehaviour
{

    private Rigidbody body;

    /// <summary>
    /// Both vectors are unit length, so the dot product is the cosine of the angle between them. A
    /// value above 0.8 means within about 37 degrees: a car heading along right scores 1, and one
    /// heading along forward scores 0.
    /// </summary>
    private bool isCarEnteringFromRightSide
    {
        get
        {
            if (Vector3.Dot(myTriggerCar.transform.forward, transform.right) > 0.8)
            {
                return true;
            }
            return false; 
        }
    }

    private SAICSmartAICar myTriggerCar;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.GetComponentInParent<SAICSmartAICar>())
        {
            myTriggerCar = col.gameObject.GetComponentInParent<SAICSmartAICar>();
            if (isCarEnteringFromRightSide)
            {
                if (myTriggerCar.followSignal)
                {
                    StopAICar();
                }
            }
        }

    }

    void OnDisable()
    {
        StartAICar();
    }

    void StopAICar()
    {
        if (myTriggerCar)
        {
            myTriggerCar._rigidBody.constraints = RigidbodyConstraints.FreezePosition;
            myTriggerCar.enabled = false;
        }
    }

    void StartAICar()
    {
        if (myTriggerCar)
        {
            myTriggerCar.enabled = true;
            myTriggerCar._rigidBody.constraints = RigidbodyConstraints.None;
        }
    }

}
