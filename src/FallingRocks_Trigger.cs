/*
 * Switches on every listed rock animator when a collider tagged "Car" enters, so the falling
 * animations start once the car arrives; later entries just set them enabled again.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using Prime31;

public class FallingRocks_Trigger : MonoBehaviour
{
    public Animator[] allFallingRocksAnimators;

    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.tag == "Car")
        {
            for (int i = 0; i < allFallingRocksAnimators.Length; i++)
            {
                allFallingRocksAnimators[i].enabled = true;
            }
        }
    }
}
