/*
 * When a collider tagged "Car" enters, calls toggleGate on every listed Gateentry.
 */
using UnityEngine;

public class ToggleGates : MonoBehaviour {

    public Gateentry[] gates;

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Car")
        {
            foreach (Gateentry gate in gates)
            {
                gate.toggleGate();
            }
        }
    }
}
