/*
 * Starts the interim XP animation when an InterimScreenXPManager instance is registered.
 */
using UnityEngine;

public class StartXPAnim : MonoBehaviour {
	public void StartXPAnimation () {
		if (InterimScreenXPManager._inst != null) {
			InterimScreenXPManager._inst.StartXPAnim ();
		}
	}
}
