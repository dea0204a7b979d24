/*
 * Drives a pedestrian's walking animation through the animator's "walking" bool. Start sets it
 * false, StartPedestrian and StopPedestrin toggle it, and touching a collider tagged "Stop" halts
 * the walk and disables the MoveForward and SmartPedestrian components on this object.
 */
using UnityEngine;

public class PedestrianRoadSign : MonoBehaviour {
    Animator animator;
    public bool keepVertical;
	// Use this for initialization
	void Start () {
        animator = gameObject.GetComponent<Animator>();
        animator.SetBool("walking", false);
    }

    void Update()
    {
        // Pins the local X rotation to 90 degrees each frame while keeping Y and Z.
        if(keepVertical)
            transform.localEulerAngles = new Vector3(90, transform.localEulerAngles.y, transform.localEulerAngles.z);
    }

    public void StartPedestrian()
    {
        animator.SetBool("walking", true);
    }

    public void StopPedestrin()
    {
        animator.SetBool("walking", false);
    }

    void OnTriggerEnter(Collider col)
    {
        print("pedestrian collided with " + col.gameObject.tag + " " + col.gameObject.name);
        if (col.gameObject.tag == "Stop")
        {
            StopPedestrin();
            gameObject.GetComponent<MoveForward>().enabled = false;
            gameObject.GetComponent<SmartPedestrian>().enabled = false;
        }
    }
}
