using GameFramework.UI.Dialogs.Components;
using UnityEngine;

public class BrakeFail_Trigger : MonoBehaviour
{
	public float SlowTimeScale = 0.01f;

	public float PopUpDelay = 1f;

	bool isOutOfTrigger = true;

	private DialogInstance _popup;

	bool prevABS;
    /// <summary>
    /// The ABS state is captured here and restored in OnDestroy, so forcing it off lasts only for
    /// this object's life.
    /// </summary>
    void Awake() {
		prevABS = RALVENIXGameConstants.ABSOn;
    }
    	
	void OnTriggerEnter(Collider col) {
		if (!GamePlayManager.gameManager.myCar)
			return;
		
		if (col.gameObject.tag == "Car")
		{
			Time.timeScale = SlowTimeScale;

            Invoke("ShowBrakefailPopup", PopUpDelay);
			RALVENIXGameConstants.ABSOn = false;
		}
	}

	private void ShowBrakefailPopup()
	{
		// Time is fully stopped while the popup is open.
		Time.timeScale = 0f;

		_popup = GameFramework.GameObjects.Components.Singleton<DialogManager>.Instance.Show("BrakeFailPopup", 
		                                                                                     null,null,null,null,null,null,null,DoneCallback,
		                                                                                     DialogInstance.DialogButtonsType.Custom);

	}

	private void DoneCallback(DialogInstance _dialoginstance)
	{
		// Only Ok resumes time and disables braking. Any other result leaves timeScale at 0.
		if (_dialoginstance.DialogResult == DialogInstance.DialogResultType.Ok)
		{
			Time.timeScale = 1;
			DisableBrakeButton();
		}
	}

	void DisableBrakeButton ()
	{
		if(UIManager.ui)
		{
			UIManager.ui.brakeButton.interactable = false;
			// Also blocks raycasts, so the brake image no longer receives presses.
			UIManager.ui.brakeButton.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
		}
	}

	void OnDestroy()
	{
    	RALVENIXGameConstants.ABSOn = prevABS;

	}
}
