/*
 * Fires OnTriggerAction when a car enters, and also once delay seconds (default 10) after Start,
 * so listeners can run twice.
 */
using UnityEngine;

public class ObjectEnableTrigger : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent OnTriggerAction;
	public float delay=10;
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            OnTriggerAction.Invoke();
        }
    }

    void Start()
    {
        Invoke("ActionInvoke", delay);
    }

    void ActionInvoke()
    {
        OnTriggerAction.Invoke();
    }
}
