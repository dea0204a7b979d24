/*
 * Hides this object's MeshRenderer when a Car-tagged collider enters its trigger. Nothing here
 * shows it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DisableOnTOuch : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Car")
        {
            gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
