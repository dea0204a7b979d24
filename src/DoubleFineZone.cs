using UnityEngine;

public class DoubleFineZone : MonoBehaviour {



    void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == "Car")
        {
            Debug.Log("In Double Fine Zone");
            RALVENIXGameConstants.isDoubleFine = true;
        }
    }

    /// <summary>
    /// Stay re-sets the flag every physics step, so leaving one of two overlapping zones clears it
    /// only until the next step.
    /// </summary>
    void OnTriggerStay(Collider col) {
        if (col.gameObject.tag == "Car")
        {
            Debug.Log("In Double Fine Zone");
            RALVENIXGameConstants.isDoubleFine = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            Debug.Log("Out of Double Fine Zone");
            RALVENIXGameConstants.isDoubleFine = false;
        }
    }
}
