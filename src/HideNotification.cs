/*
 * Deactivates the host GameObject when HideNotificationPanel is called, hiding that panel.
 */
using UnityEngine;

public class HideNotification : MonoBehaviour {
	public HideNotification ()
	{

	}

	public void HideNotificationPanel()
	{
		this.gameObject.SetActive (false);
	}

}
