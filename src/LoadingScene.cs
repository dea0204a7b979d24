/*
 * Persistent object that watches Unity's log during a scene load. If a message says a scene could
 * not be loaded because it is missing from the build settings, it shows a Prime31 EtceteraAndroid
 * alert. It destroys itself 3 s after the next level loads.
 */
using System;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
	public string output = string.Empty;

	public string stack = string.Empty;
	

	void Start ()
	{
		DontDestroyOnLoad (gameObject);
		// The log event is static, so this handler stays subscribed until OnDestroy removes it.
		Application.logMessageReceived += HandleLog;
		print ("Loading added ");
		Time.timeScale = 1;
	}
	
	void Update () {
	    
	}
	

	void OnLevelWasLoaded(int level)
	{
		// Every level load schedules another Destruct.
		Invoke ("Destruct", 3);
	}

	public void Destruct ()
	{
		Destroy (gameObject);
	}

	void OnDestroy ()
	{
		Application.logMessageReceived -= HandleLog;
	}

	private void HandleLog (string logString, string stackTrace, LogType type)
	{
		output = logString;
		stack = stackTrace;
		Debug.Log ("HandleLog output " + output + "stack " + stack);
		// Matching is on a fixed fragment of Unity's scene-load error text.
		if (output.Contains ("couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.")) {
			// Subscribed just before the alert is shown. The handler unsubscribes on the first
			// button press, so each alert is answered once.
			EtceteraAndroidManager.alertButtonClickedEvent += TakeUserToTheChapterSelect;
			EtceteraAndroid.showAlert ("Oops! We’re stuck in a traffic jam.",
				"This can happen if there is insufficient space on your device, or there is an error with the downloads. \n Tap Reset to clear downloads and try again.", "Not Now", "Reset");
			
		}
	}

	private void TakeUserToTheChapterSelect (string text)
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= TakeUserToTheChapterSelect;
		// Both buttons load ChapterSelect. Any other text only unsubscribes.
		if (text == "Not Now") {
			SceneManager.LoadSceneAsync ("ChapterSelect");
		} else if (text == "Reset") {
			SceneManager.LoadSceneAsync ("ChapterSelect");
		}
	}
}
