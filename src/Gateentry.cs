/*
 * Plays an opening or closing clip on this object's Animator. atStartOpen sets the starting state
 * and isRight picks right or left clips, while toggleGate plays the opposite of that starting
 * state.
 */
using UnityEngine;

public class Gateentry : MonoBehaviour {
    public bool atStartOpen;
    public bool isRight;
    Animator gateanim;
    // Use this for initialization
    void Start () {
        // The Animator is cached here, so toggleGate depends on Start having run first.
        gateanim = gameObject.GetComponent<Animator>();
        if (atStartOpen)
        {
            if (isRight)
            {
                gateanim.Play("openright");
            }
            else
            {
                gateanim.Play("openleft");
                
            }
           
        }
        else
        {
            if(isRight)
                gateanim.Play("close");
            else
                gateanim.Play("closeleft");
        }
    }
	

    /// <summary>
    /// The clip is chosen only from atStartOpen and isRight, which this code never changes, so
    /// repeated calls play the same clip again.
    /// </summary>
    public void toggleGate()
    {
        if (atStartOpen)
        {
            if(isRight)
                gateanim.Play("close");
            else
                gateanim.Play("closeleft");

        }
        else
        {
            if (isRight)
                gateanim.Play("openright");
            else
                gateanim.Play("openleft");

        }
    }
}
