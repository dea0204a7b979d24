/*
 * Drives a barrier's Animator from a trigger volume: Start plays the idle clip, and a collider
 * tagged "Car" entering plays the opening clip. isEntryStopper picks the clip pair for every call:
 * "idel2" and "Entry_Stoper_Animation", or "idel" and "Exit_Stoper_Animation". With autoOpen the
 * barrier returns to idle when the car leaves. Without it, the barrier opens once and the trigger
 * object is destroyed.
 */
using UnityEngine;


public class GatePassScript : MonoBehaviour {
    public GameObject exitpass;
    public bool autoOpen;
    public bool isEntryStopper;
    // Use this for initialization
    void Start ()
    {
        if (!isEntryStopper)
        {
            exitpass.GetComponent<Animator>().Play("idel");
        }
        else
        {
            exitpass.GetComponent<Animator>().Play("idel2");
        }
    }
	

	void OnTriggerEnter(Collider col)
    {
        if (autoOpen)
        {
            if (col.gameObject.tag == "Car")
            {
                if (!isEntryStopper)
                {
                    exitpass.GetComponent<Animator>().Play("Exit_Stoper_Animation");
                }
                else
                {
                    exitpass.GetComponent<Animator>().Play("Entry_Stoper_Animation");
                }
            }
        }
        else
        {
            if (col.gameObject.tag == "Car")
            {
                // The trigger's own GameObject is destroyed right after the clip starts, so later
                // entries and exits are never seen and the barrier stays open.
                exitpass.GetComponent<Animator>().Play(isEntryStopper ? "Entry_Stoper_Animation" : "Exit_Stoper_Animation");
                Destroy(this.gameObject);
            }
        }
    }
    /// <summary>
    /// Only autoOpen triggers reset the barrier on exit; the one-shot trigger has already destroyed
    /// itself.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        if (autoOpen)
        {
            if (col.gameObject.tag == "Car")
            {
                if (!isEntryStopper)
                {
                    exitpass.GetComponent<Animator>().Play("idel");
                }
                else
                {
                    exitpass.GetComponent<Animator>().Play("idel2");
                }
            }
        }
    }
}
