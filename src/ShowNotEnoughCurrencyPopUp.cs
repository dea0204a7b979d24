/*
 * Singleton dialog that tells the player they lack a currency and offers to take them to the
 * store. Show remembers the currency and turns on the matching icon. It then looks up the
 * currency's localised name under "Store." plus the enum name and uses it to format both title and
 * message. The player's choice arrives in DoneCallback: Yes logs analytics and loads Menu with the
 * shop set to that currency, and No only logs analytics. CurrencyType is the state shared between
 * the two methods, so the callback always reports the currency from the latest Show.
 */
using GameFramework;
using GameFramework.GameObjects.Components;
using GameFramework.GameStructure;
using GameFramework.GameStructure.Levels;
using GameFramework.GameStructure.Levels.Components;
using GameFramework.Localisation;
using GameFramework.Localisation.ObjectModel;
using GameFramework.Preferences;
using GameFramework.UI.Dialogs.Components;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// Pops up Not enough currency popup
/// </summary>
[RequireComponent(typeof(DialogInstance))]
    public class ShowNotEnoughCurrencyPopUp : Singleton<ShowNotEnoughCurrencyPopUp>
    {
        [Tooltip("The localisation / text to use for the title. You can include the values:\n{0} - Store preference")]
        public LocalisableText NotEnoughTitle;

        public LocalisableText MessageText;

        DialogInstance _popup;
        /// <summary>
        /// Set by Show so that DoneCallback, which runs later, knows which store tab to select and
        /// which currency to report.
        /// </summary>
        StorePreference CurrencyType;

        public GameObject CoinsImage;
        public GameObject KeysImage;
        public GameObject BlueprintImage;
        /// <summary>
        /// Called when the component is created
        /// </summary>
        protected override void GameSetup()
        {
            // _popup must be set here, in the singleton's setup step, before Show is called.
            _popup = GetComponent<DialogInstance>();
        }

        /// <summary>
        /// Displays this popup with the default localisation key
        /// </summary>
        public virtual void Show(StorePreference currency)
        {
            CurrencyType = currency; 

            // Exactly one icon is active for COINS, KEYS or BLUEPRINTS, and any other currency
            // value hides all three.
            CoinsImage.SetActive(currency == StorePreference.COINS);
            KeysImage.SetActive(currency == StorePreference.KEYS);
            BlueprintImage.SetActive(currency == StorePreference.BLUEPRINTS );

            // Example: COINS gives the key Store.COINS, and its localised text fills the {0}
            // placeholder in both the title and the message.
            var types = GlobalLocalisation.GetText("Store." + currency.ToString());

            _popup.Show(NotEnoughTitle.FormatValue(types),null, MessageText.FormatValue(types), null,null,null,null, DoneCallback);
        }

        void DoneCallback(DialogInstance _dialogInstance)
        {
        
            // Only Yes and No are handled, so any other result does nothing, not even analytics.
            if (_dialogInstance.DialogResult == DialogInstance.DialogResultType.Yes)
           {
            // chapter_played is the academy difficulty name in Academy mode, "extreme" in Extreme
            // mode and "day" in every other mode; chapter_name is the lowercased game mode in all
            // three cases.
            if (RALVENIXGameConstants.gameMode == GameMode.Academy)
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "chapter_name", RALVENIXGameConstants.gameMode.ToString().ToLower());
                // The stored AcademyDifficulty integer is cast to ACADEMYDIFFICULTY, and its name
                // is lowercased to form the event value.
                RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "chapter_played", ((ACADEMYDIFFICULTY)GameManager.Instance.Variables.GetInt("AcademyDifficulty").Value).ToString().ToLower());
            }
            else if(RALVENIXGameConstants.gameMode == GameMode.Extreme)
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "chapter_name", RALVENIXGameConstants.gameMode.ToString().ToLower());
                RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "chapter_played", "extreme");
            }
            else
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "chapter_name", RALVENIXGameConstants.gameMode.ToString().ToLower());
                RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "chapter_played", "day");
            }
            RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "current_level_played", RALVENIXGameConstants.CurrentLevelNumber);
            RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "popup_shown", CurrencyType.ToString().ToLower());
            RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "Action", "get_now", true);


            // MainMenuState and _storepreference are written before Menu loads, so the Shop_Menu
            // state and the chosen currency are already in place when that scene starts.
            RALVENIXGameConstants.MainMenuState = MENUSTATE.Shop_Menu;
                RALVENIXGameConstants._storepreference = CurrencyType;
            SceneManager.LoadScene("Menu");
        }
           else if (_dialogInstance.DialogResult == DialogInstance.DialogResultType.No)
            {
            //FOR FIREBASE EVENT::
            if(RALVENIXGameConstants.gameMode == GameMode.Academy)
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "chapter_name", RALVENIXGameConstants.gameMode.ToString().ToLower());
                RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "chapter_played", ((ACADEMYDIFFICULTY)GameManager.Instance.Variables.GetInt("AcademyDifficulty").Value).ToString().ToLower());
            }
            else if(RALVENIXGameConstants.gameMode == GameMode.Extreme)
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "chapter_name", RALVENIXGameConstants.gameMode.ToString().ToLower());
                RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "chapter_played","extreme");
            }
            else
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "chapter_name", RALVENIXGameConstants.gameMode.ToString().ToLower());
                RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "chapter_played", "day");
            }
            // The No branch sends the same parameters as Yes, except Action is "later", and it
            // stays in the current scene.
            RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "current_level_played", RALVENIXGameConstants.CurrentLevelNumber);
            RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "popup_shown", CurrencyType.ToString().ToLower());
            RALVENIXFirebaseHelper.LogFireBaseEvent("not_enough__popup_shown", "Action", "later", true);

           

            }

        }
       

    }
