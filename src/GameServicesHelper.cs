/*
 * Wraps Prime31 Google Play Games calls in static methods for sign-in, sign-out, achievements and
 * leaderboards. SignIn and authenticate attach the private success and failure handlers to
 * GPGManager events, then ask the plugin to authenticate. The success handler opens the
 * achievements screen when the caller set shouldShowAchievement. When the device is offline,
 * SignIn and SignOut show an Android alert whose button press comes back through SignInHandler or
 * SignOutHandler; each handler unsubscribes itself and calls the original method again on Retry.
 * The only shared state is the static shouldShowAchievement flag plus a few PlayerPrefs keys.
 */
using UnityEngine;
using Prime31;
using System;
using GameFramework;
using GameFramework.Localisation.ObjectModel;

public class GameServicesHelper : MonoBehaviour {

	public static void authenticate(){
			// Removing before adding keeps exactly one subscription however many times this runs,
			// so a success does not fire the handler twice.
			Prime31.GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
			Prime31.GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
			Prime31.PlayGameServices.authenticate ();
		}
		

	public static bool isAuthenticated(){
       return Prime31.PlayGameServices.isSignedIn();
    }

	/// <summary>
	/// Set by SignIn and read by the success handler, which clears it before opening the
	/// achievements screen, so one request opens it at most once.
	/// </summary>
	public static bool shouldShowAchievement=false;
    public static void SignIn(bool achSignal = false,bool trigFlurry = true, string flurryProp = null)
        {
			Debug.LogError("BUG --> GPGS SignIN");
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				Prime31.GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
				Prime31.GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
				Prime31.GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
				Prime31.GPGManager.authenticationFailedEvent += authenticationFailedEvent;

				shouldShowAchievement = achSignal;
				// When already signed in, the success handler is called directly, so an
				// achievement request still opens the screen without another authentication round
				// trip.
				if (!Prime31.PlayGameServices.isSignedIn()) {
					Prime31.PlayGameServices.authenticate ();
				} else {
					authenticationSucceededEvent (string.Empty);
				}
			} else {
				// The handler removes itself on the first button press, so each alert gets exactly
				// one response.
				Prime31.EtceteraAndroidManager.alertButtonClickedEvent += SignInHandler;
				Prime31.EtceteraAndroid.showAlert ("Google+ sign in", "Unable to Connect to the Internet", "OK!", "Retry");
			}
        }

    private static void AuthHandle(bool success, string s)
        {
            if (success)
            {
                authenticationSucceededEvent(string.Empty);
            }
            else
            {
                authenticationFailedEvent("error");
            }
        }

    private static void SignInHandler(string text)
        {
			Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= SignInHandler;
            // "OK!" only closes the alert; "Update Now" comes from the update alert shown by the
            // failure handler.
            if (text == "OK!")
            {
            }
            else if (text == "Retry")
            {
                // Retry passes the saved flag back, so a pending achievements request survives the
                // offline retry.
                if (shouldShowAchievement == true)
                { SignIn(true); }
                else
                { SignIn(false); }
            }
            else if (text == "Update Now")
            {
                UnityEngine.Application.OpenURL("market://details?id=com.google.android.gms");

            }
        }

    private static void SignOutHandler(string text)
        {
            // Any button press on the sign-out alert clears a pending achievements request.
            shouldShowAchievement = false;
			Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= SignOutHandler;
            if (text == "OK!")
            {
            }
            else if (text == "Retry")
            {
                SignOut();
            }
        }

    public static void SignOut()
        {
			UnityEngine.Debug.Log ("SignOut");
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				Prime31.PlayGameServices.signOut ();
				UnityEngine.Debug.Log ("SignOut");
			} else {
				Prime31.EtceteraAndroidManager.alertButtonClickedEvent += SignOutHandler;
				Prime31.EtceteraAndroid.showAlert ("Google+ sign in", "Unable to Connect to the Internet", "OK!", "Retry");
			}
        }


    private static void authenticationSucceededEvent(string param)
        {
	        Debug.LogError("BUG --> GPGS -  Auth Succeeds GameServiceHelper Class");
            Debug.Log("authenticationSucceededEvent: " + param);

            // Clearing the flag before opening the screen means a later sign-in made without a
            // request does not reopen it.
            if (shouldShowAchievement == true)
            {
                shouldShowAchievement = false;
                showAchievements();
            }
            else
            {
            }
        }

    private static void authenticationFailedEvent(string error)
        { UnityEngine.Debug.Log ("GPGS -  Auth Fails GameServiceHelper Class");
            Debug.Log("authenticationFailedEvent: " + error);

            // A user cancel is stored in PlayerPrefs as StopAutoSignIn = 1; nothing else is
            // changed for that case.
            if (error == "Canceled")
            {
                Debug.Log("Canceled by User");
                PlayerPrefs.SetInt("StopAutoSignIn", 1);
            }

            if (error.Contains("SERVICE_VERSION_UPDATE_REQUIRED"))
            {
                // This alert has a single "Update Now" button, which SignInHandler answers by
                // opening the store listing given by its URL.
                Prime31.EtceteraAndroidManager.alertButtonClickedEvent += SignInHandler;
                Prime31.EtceteraAndroid.showAlert("Update Google Play Services", "Unfortunately your Google Play Services App is not updated. Please update it with the latest version and restart the game.", "Update Now");
            }
            else
            {
            }
            
        }



    public static void UnlockAchievements(string id)
        { UnityEngine.Debug.Log ("GPGS  - Unlock achievement");
            // The achievement id doubles as a PlayerPrefs key marking it as sent, so each id is
            // unlocked at most once per device; when signed out nothing is stored and a later call
            // tries again.
            if (!PlayerPrefs.HasKey(id) && isAuthenticated())
            {
                Prime31.PlayGameServices.unlockAchievement(id, true);
                PlayerPrefs.SetInt(id, 1);
                PlayerPrefs.Save();
            }
        }

    private static void AchievementUnlockHandler(bool success)
        {
            if (success)
            {
                Debug.Log("GPGS -  Achievement unlocked successfully");
            }
            else
            {
                Debug.Log("GPGS -  Achievement unlock failed");
            }
        }

    public static void showAchievements()
        { UnityEngine.Debug.Log ("GPGS  - Open achievemetn UI");
            // Both UI calls do nothing while signed out rather than prompting for sign-in.
            if (Prime31.PlayGameServices.isSignedIn())            
            {
                Prime31.PlayGameServices.showAchievements();
            }
        }

    public static void showLeaderboard(string id)
        {
            if (Prime31.PlayGameServices.isSignedIn())            
            {
                Prime31.PlayGameServices.showLeaderboard(id);
            }
        }

}
