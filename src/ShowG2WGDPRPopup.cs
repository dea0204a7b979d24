/*
 * Shows a consent dialog until the G2WGDPRPopupShown flag is set, then sends the player on into
 * the game. Start checks that flag: if it is unset the dialog opens and DoneCallback waits for a
 * Yes; if it is set, ContinueGame runs at once. Accepting, either through DoneCallback's Yes
 * branch or the public ClosePopUp, does four things in order. It sets the flag, asks the ad SDK
 * for its own consent dialog when needed, records FTUE_ad_permission once, and calls ContinueGame,
 * which loads either the instructor scene or the menu.
 */
using UnityEngine;
using GameFramework.UI.Dialogs.Components;

[RequireComponent(typeof(DialogInstance))]
    public class ShowG2WGDPRPopup : MonoBehaviour
    {
        public DialogInstance _popup;
        public static ShowG2WGDPRPopup instance;

        void Awake()
        {
            // The static instance is overwritten by whichever copy wakes last, so
            // ShowG2WGDPRPopup.instance refers to the most recent one.
            instance = this;
        }

        void Start()
        {
            // ShowPopUp uses _popup, and Start fills it from the required DialogInstance.
            _popup = GetComponent<DialogInstance>();
            if (!RALVENIXGameConstants.G2WGDPRPopupShown) ShowPopUp();
            else ContinueGame();
        }
        public void ShowPopUp()
        {
            // Only DoneCallback is supplied, so the player's choice is handled there.
            _popup.Show(null, null, null, null, null, null, null, DoneCallback);
        }
        
        /// <summary>
        /// Follows the same steps as the Yes branch of DoneCallback, for callers that close the
        /// popup without a dialog result.
        /// </summary>
        public void ClosePopUp()
        {
            RALVENIXGameConstants.G2WGDPRPopupShown = true;
            // The SDK consent dialog appears only when GDPR applies and consent is still UNKNOWN,
            // so a user who has already answered is not asked again.
            if (RALVENIXAdHelper.IsGDPRApplicable() )
                if (MoPubAndroid.CurrentConsentStatus == MoPubAndroid.ConsentStatus.UNKNOWN)
                {
                    MoPubAndroid.ShowConsentDialog();
                    RALVENIXFirebaseHelper.LogFireBaseEvent("gdpr_popup", "shown", "shown");
                }

            // The key is written only if it is absent, so the tap event is logged at most once for
            // the stored preferences.
            if (!PlayerPrefs.HasKey("FTUE_ad_permission"))
            {
                PlayerPrefs.SetString("FTUE_ad_permission", "oneTime");
                RALVENIXFirebaseHelper.LogFireBaseEvent("ftue_ad_permission", "tap", "tap");
            }

            ContinueGame();
        }
        

        void DoneCallback(DialogInstance dialogInstance)
        {
            // Any result other than Yes leaves the flag unset and does not continue the game.
            if (dialogInstance.DialogResult == DialogInstance.DialogResultType.Yes)
            {
                RALVENIXGameConstants.G2WGDPRPopupShown = true;
                if (RALVENIXAdHelper.IsGDPRApplicable() )
                    if (MoPubAndroid.CurrentConsentStatus == MoPubAndroid.ConsentStatus.UNKNOWN)
                    {
                        MoPubAndroid.ShowConsentDialog();
                        RALVENIXFirebaseHelper.LogFireBaseEvent("gdpr_popup", "shown", "shown");
                    }

                if (!PlayerPrefs.HasKey("FTUE_ad_permission"))
                {
                    PlayerPrefs.SetString("FTUE_ad_permission", "oneTime");
                    RALVENIXFirebaseHelper.LogFireBaseEvent("ftue_ad_permission", "tap", "tap");
                }

                ContinueGame();
            }

         
        }
        public void TermsOfService()
        {
            // Without a connection no page opens, and an Android alert tells the player to try
            // later.
            if(Application.internetReachability != NetworkReachability.NotReachable)
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("gdpr_popup", "Action", "gdpr_popup_tos");
                Application.OpenURL("http://www.studio.example/corporate/terms-of-service.asp");
            }
            else
            {
                Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            }
           
        }

        public void PrivacyPolicy()
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("gdpr_popup", "Action", "gdpr_popup_pp");
                Application.OpenURL("http://www.studio.example/corporate/privacy-policy.asp");
            }
            else
            {
                Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            }
            
            
        }

        void ContinueGame()
        {
            // CheckPermission runs before either scene load, so it happens on every path out of
            // this popup.
            RALVENIXAdHelper.instance.CheckPermission();
            // If the SelectedInstructorGroup key has never been saved, InstructorScene loads; once
            // the key exists, Menu loads.
            if (!PlayerPrefs.HasKey("SelectedInstructorGroup"))
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("InstructorScene");
            }
            else
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
            }
            
        }


    }
