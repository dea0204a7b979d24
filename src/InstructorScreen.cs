/*
 * Drives the segmented instructor picker and the Next button. The selected index is kept in the
 * shared RALVENIXGameConstants.SelectedInstructorGroup and logged, and the next scene depends on
 * PreviousScene. Awake clears listeners and restores the stored index before Start subscribes
 * SetInstructorGroup, so the restore in Awake reaches no handler of ours; OnDisable unsubscribes
 * it again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI.Extensions;

public class InstructorScreen : MonoBehaviour {

	public SegmentedControl InstructorControl;

	public InstructorScreen()
	{

	}

	//Segmented Control : Purpose : Solve Same Scene's first time selection value cannot update (e.g. Scene : Intro to Intro)
	void Awake()
	{
		InstructorControl.onValueChanged.RemoveAllListeners();
		InstructorControl.selectedSegmentIndex = RALVENIXGameConstants.SelectedInstructorGroup;

		// Switching a segment off is allowed only when arriving from Intro or MainScene.
		if(RALVENIXGameConstants.PreviousScene == "Intro" || RALVENIXGameConstants.PreviousScene == "MainScene")
		{
			InstructorControl.allowSwitchingOff = true;
		}
	}

	// Use this for initialization
	void Start ()
	{
		InstructorControl.onValueChanged.AddListener(SetInstructorGroup);

		if(RALVENIXGameConstants.PreviousScene == "Intro" || RALVENIXGameConstants.PreviousScene == "MainScene")
		{
			InstructorControl.allowSwitchingOff = true;
		}
	}

	void OnDisable()
	{
		InstructorControl.onValueChanged.RemoveListener(SetInstructorGroup);
	}

	//Set Selected Instructor
	public void SetInstructorGroup(int index)
	{
		RALVENIXGameConstants.SelectedInstructorGroup = index;

		RALVENIXFirebaseHelper.LogFireBaseEvent("instructor", "select", RALVENIXGameConstants.SelectedInstructorGroup, false);
	}

	//Button Next to Load Next Scene
	public void LoadNextScene()
	{
		if(RALVENIXGameConstants.PreviousScene == "Intro")
		{
			// Because the FTUE_LevelSelect key is stored, Academy_LevelSelect opens only on the
			// first pass from Intro; later passes load Menu.
			if (!PlayerPrefs.HasKey("FTUE_LevelSelect")) 
			{
				SceneManager.LoadScene("Academy_LevelSelect");
				PlayerPrefs.SetString("FTUE_LevelSelect", "oneTime");
			}
			else 
			{
				SceneManager.LoadScene("Menu");
			}
		}
		else
		{
			SceneManager.LoadScene("Settings");
		}
	}

}
