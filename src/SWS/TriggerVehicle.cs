/*
 * The first collider tagged "Car" to enter this trigger starts the linked minimalMove, and the
 * trigger deactivates itself so it fires only once.
 */
using UnityEngine;
using SWS;

namespace SWS
{
    public class TriggerVehicle : MonoBehaviour {
        public minimalMove aicar;

        void OnTriggerEnter(Collider col)
        {
            if(col.gameObject.tag == "Car")
            {
                aicar.StartMove();
                gameObject.SetActive(false);
            }

        }
    }
}
