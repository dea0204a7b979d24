using UnityEngine;

public class BlinkerReward : MonoBehaviour {

	[HideInInspector]
	public VehicleControl myCar;

	static public bool blinkerTutorialComplete
	{
		get{
			return PlayerPrefsX.GetBool("blinkerTutorialComplete",false);
		}
		set{
			PlayerPrefsX.SetBool("blinkerTutorialComplete", value);
			PlayerPrefs.Save();
		}
	}

    public bool rightBlinkerStarted;
    public bool leftBlinkerStarted;

    public bool isActive;
	void OnTriggerEnter(Collider col)
	{
		// Only the first Car collider is taken. myCar stays set until a Car exits.
		if(myCar == null && col.gameObject.tag == "Car")
        {
			// The notification shows once ever, and the flag is saved even when no UI exists.
			if(!blinkerTutorialComplete)
			{
				RALVENIXGameConstants.SelectedInstructorMood = "Happy";
				if(UIManager.ui != null)
				{
					UIManager.ui.ShowBlinkersNotification();
				}
				blinkerTutorialComplete = true;
			}
			// Expects the trigger collider two levels below the VehicleControl.
			myCar = col.transform.parent.parent.GetComponent<VehicleControl>();

            isActive = true;
            
		}
	}	
	void OnTriggerStay(Collider col)
	{
		if(col.gameObject.tag == "Car" && myCar != null)
		{
			// Left wins when both are on. The flags keep the last side seen.
			if(myCar.isLeftBlinkerOn)
			{
				leftBlinkerStarted = true;
				rightBlinkerStarted = false;
			}
			else if(myCar.isRightBlinkerOn)
			{
				leftBlinkerStarted = false;
				rightBlinkerStarted = true;
			}
		}
	}
	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.tag == "Car")
        {
			myCar = null;
            isActive = false;
			
		}
	}
}
