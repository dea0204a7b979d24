/*
 * Enables every listed bridge animator when a collider tagged "Car" enters, starting the bridge
 * animations on the car's arrival.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using Prime31;

public class OpenBridge_Trigger : MonoBehaviour
{
    public Animator[] allBridgeAnimators;

    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.tag == "Car")
        {
            for (int i = 0; i < allBridgeAnimators.Length; i++)
            {
                allBridgeAnimators[i].enabled = true;
            }
        }
    }
}
