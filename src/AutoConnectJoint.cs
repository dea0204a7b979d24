/*
 * Component with an empty Awake, so adding it has no effect of its own.
 */
using UnityEngine;

public class AutoConnectJoint : MonoBehaviour {
 
    private void Awake () 
    {
    }
}
