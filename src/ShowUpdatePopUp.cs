/*
 * Asks the player to update when the installed version is lower than LatestAppVersion, at most
 * three times as counted by TimesUpdatePopupShown. Start skips the check when MainMenuState is
 * Shop_Menu. DoneCallback opens the store listing on Yes and logs a "later" tap on Cancel.
 */
using GameFramework.UI.Dialogs.Components;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(DialogInstance))]
    public class ShowUpdatePopUp : MonoBehaviour
    {
        DialogInstance _popup;

        /// <summary>
        /// Overwritten by whichever copy wakes last.
        /// </summary>
        public static ShowUpdatePopUp instance;
        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            _popup = GetComponent<DialogInstance>();
            if (RALVENIXGameConstants.MainMenuState != MENUSTATE.Shop_Menu)
            {
                ShowPopUp();
            }

        }
        public void ShowPopUp()
        {
        Debug.Log("Update "+ RALVENIXGameConstants.ApplicationVersion()+" "+RALVENIXGameConstants.LatestAppVersion+" "+ RALVENIXGameConstants.TimesUpdatePopupShown);

        // Example: with an older installed version and a count of 2, the dialog shows and the
        // count rises to 3, after which this condition fails.
        if (RALVENIXGameConstants.ApplicationVersion() < RALVENIXGameConstants.LatestAppVersion && RALVENIXGameConstants.TimesUpdatePopupShown < 3)
        {
            _popup.Show(null, null, null, null, null, null, null, DoneCallback);
            // The count rises when the dialog opens, whatever the player then chooses.
            RALVENIXGameConstants.TimesUpdatePopupShown++;
        }
        }
        void DoneCallback(DialogInstance dialogInstance)
        {
            if (dialogInstance.DialogResult == DialogInstance.DialogResultType.Yes)
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("update_game_popup", "tap", "update", true);
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.drivingacademy2&referrer=utm_source%3Dupdate_popup");
            }
            else if (dialogInstance.DialogResult == DialogInstance.DialogResultType.Cancel)
            {
                // No other result is handled, so it logs nothing.
                RALVENIXFirebaseHelper.LogFireBaseEvent("update_game_popup", "tap", "later");
            }

        }

    }
