/*
 * Offers to unlock the chapter named by ChapterToUnlock while it is still locked. Start fetches
 * the chapter's world entry at index ChapterToUnlock + 1, and CheckForChapterUnlocked then picks a
 * variant. If the coin balance covers ValueToUnlock, the Unlock button shows; otherwise the store
 * button shows, plus a watch-video button for Open_World only. DoneCallback sends Yes to the shop
 * and makes Cancel pay coins and unlock. On the video path, WatchVideoToUnlockChapter starts a
 * rewarded video, and the public PopUpCloseAfterWatchAd counts one watched video and unlocks once
 * the counter reaches zero.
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
using System;
/// <summary>
/// Pops up the chapter unlock popup
/// </summary>
[RequireComponent(typeof(DialogInstance))]
    public class ShowUnlockChapterPopUp : MonoBehaviour
    {
        /// <summary>
        /// The matching world is read at index ChapterToUnlock + 1; for example, an enum value of 2
        /// reads world 3.
        /// </summary>
        public GameMode ChapterToUnlock;
        DialogInstance _popup;

        [Tooltip("The localisation / text to use for the title. You can include the values:\n{0} - Name\n{1} - Coins Value to Unlock\n{2} - XP Value to Unlock")]
        public LocalisableText Title;

        [Tooltip("The localisation / text to use for the message. You can include the values:\n{0} - Name\n{1} - Coins Value to Unlock\n{2} - XP Value to Unlock")]
        public LocalisableText Message;

        [Tooltip("The localisation / text to use for the watch video button text. You can include the values:\n{0} -no of ads remaining to watch")]
        public LocalisableText WatchVideoButtonText;
        /// <summary>
        /// Overwritten by whichever copy wakes last, so PopUpCloseAfterWatchAd can be reached on
        /// the most recent popup.
        /// </summary>
        public static ShowUnlockChapterPopUp instance;

        public Button WatchVideoButton;
        public Button BuyCoinButton;
        public Button UnlockButton;

        /// <summary>
        /// Filled in Start and read by both Show methods and by DoneCallback for the name, coin
        /// price and XP price; because of the cast, the world entry must be a DA2Chapter.
        /// </summary>
        DA2Chapter chapter;

        void Awake()
        {
            instance = this;

        }

    /// <summary>
    /// Called when the component is created
    /// </summary>
    void Start()
    {

        // _popup and chapter are both set before CheckForChapterUnlocked runs, because either Show
        // method uses them.
        _popup = GetComponent<DialogInstance>();

        chapter = (DA2Chapter)Singleton<GameManager>.Instance.Worlds.GetItem((int)ChapterToUnlock + 1);

        // An already unlocked chapter shows no dialog at all.
        CheckForChapterUnlocked();

        }

        /// <summary>
        /// Displays this popup for Locked chapter
        /// </summary>
        public virtual void ShowLocked()
        {
            // The video option is visible only when ChapterToUnlock is Open_World; the store
            // button is always offered in this variant and the Unlock button never is.
            WatchVideoButton.gameObject.SetActive((ChapterToUnlock == GameMode.Open_World));
            WatchVideoButton.onClick.AddListener(WatchVideoToUnlockChapter);

            BuyCoinButton.gameObject.SetActive(true);
            UnlockButton.gameObject.SetActive(false);

            // The label's {0} is the number of videos still to watch, and passing true lets
            // GetComponentInChildren also find a Text that is inactive.
            WatchVideoButton.GetComponentInChildren<UnityEngine.UI.Text>(true).text = WatchVideoButtonText.FormatValue(RALVENIXGameConstants.FreeDriveUnlockVideoCounter);

            // {0}, {1} and {2} become the name, coin price and XP price. The message also turns
            // literal backslash-n pairs into real line breaks and is upper-cased, while the title
            // is not.
            _popup.Show(Title.FormatValue(chapter.Name, chapter.ValueToUnlock, chapter.XPValueToUnlock), null, Message.FormatValue(chapter.Name, chapter.ValueToUnlock, chapter.XPValueToUnlock).Replace("\\n", "\n").ToUpper(), null, null, null, null, DoneCallback);
        }


        /// <summary>
        /// Displays this popup for Unlocked Chapter
        /// </summary>
        public virtual void ShowUnlocked()
        {
            // With enough coins only the Unlock button shows, and the store and video buttons are
            // hidden.
            WatchVideoButton.gameObject.SetActive(false);
            BuyCoinButton.gameObject.SetActive(false);
            UnlockButton.gameObject.SetActive(true);

            _popup.Show(Title.FormatValue(chapter.Name, chapter.ValueToUnlock, chapter.XPValueToUnlock), null, Message.FormatValue(chapter.Name, chapter.ValueToUnlock , chapter.XPValueToUnlock).Replace("\\n", "\n").ToUpper(), null, null, null, null, DoneCallback);
        }
     

        /// <summary>
        /// The dialog reports Yes for buying coins, Cancel for unlocking and No for closing; No has
        /// no action.
        /// </summary>
        void DoneCallback(DialogInstance dialogInstance)
        {
            if (dialogInstance.DialogResult == DialogInstance.DialogResultType.Yes)
            {
            //Firebase Event   Btn:BUY COINS
            RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock_screen_popup", "action", "buy_coins");

            //Buy Coins  Btn:BUY COINS
            RALVENIXGameConstants.MainMenuState = MENUSTATE.Shop_Menu;
            RALVENIXFirebaseHelper.LogFireBaseEvent("screen_button_tap", "store", "home_screen");
            // The shared state is set before LoadShopMenu so that Menu opens on the coin shop.
            RALVENIXGameConstants._storepreference = StorePreference.COINS;
            LoadShopMenu();
        }
           else if (dialogInstance.DialogResult == DialogInstance.DialogResultType.Cancel)
            {
            //Firebase Event   Btn:Unlock Chapter
            if (ScoreManager.GetCoinBalance() >= chapter.ValueToUnlock)
            {
                // Runs only if the balance still covers the price when the button is tapped, since
                // ShowUnlocked was chosen from the balance at Start; otherwise Cancel does
                // nothing. Example: a price of 500 adds 500 to both CoinsSpent and
                // CoinsSpentOnChapter, and UpdateCoinBalance then removes 500.
                RALVENIXGameConstants.CoinsSpent += chapter.ValueToUnlock;
                RALVENIXGameConstants.CoinsSpentOnChapter += chapter.ValueToUnlock;
                RALVENIXFirebaseHelper.UserProperty("total_coins_spent", RALVENIXGameConstants.CoinsSpent.ToString());
                RALVENIXFirebaseHelper.UserProperty("coins_spent_chapters", RALVENIXGameConstants.CoinsSpentOnChapter.ToString());
                RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock_screen_popup", "action", "unlock");

                //Unlock Chapter
                //Buy Chapter  Btn:Unlock
                ScoreManager.UpdateCoinBalance(-chapter.ValueToUnlock);

                // The world is unlocked in memory and its prefs updated. The flag under
                // KEY_ISCHAPTERUNLOCKED plus the chapter name is also set, and PlayerPrefs.Save
                // then writes to storage straight away.
                Singleton<GameManager>.Instance.Worlds.GetItem((int)ChapterToUnlock + 1).IsUnlocked = true;
                Singleton<GameManager>.Instance.Worlds.GetItem((int)ChapterToUnlock + 1).UpdatePlayerPrefs();
                Prime31.P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCHAPTERUNLOCKED + ChapterToUnlock.ToString(), true);
                PlayerPrefs.Save();

                //***************************FIREBASE********************************
                RALVENIXFirebaseHelper.UserProperty("unlock_" + ChapterToUnlock.ToString(), "1");
                // IsCoinsBought receives the price, and its string result is reported as
                // coin_source in both event series below.
                string coinSource = RALVENIXGameConstants.IsCoinsBought(chapter.ValueToUnlock);
                RALVENIXFirebaseHelper.LogFireBaseEvent("spend_virtual_currency", "item_name", "chapter_" + ChapterToUnlock.ToString().ToLower());
                RALVENIXFirebaseHelper.LogFireBaseEvent("spend_virtual_currency", "virtual_currency_name", "coins");
                RALVENIXFirebaseHelper.LogFireBaseEvent("spend_virtual_currency", "coins", chapter.ValueToUnlock);
                RALVENIXFirebaseHelper.LogFireBaseEvent("spend_virtual_currency", "coin_source", coinSource);
                // These events describe gameModePlayed and difficultyPlayed, the mode last played,
                // not the chapter being unlocked.
                RALVENIXFirebaseHelper.LogFireBaseEvent("spend_virtual_currency", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString().ToLower());
                if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy)
                {
                    RALVENIXFirebaseHelper.LogFireBaseEvent("spend_virtual_currency", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString().ToLower());
                }
                else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme)
                {
                    RALVENIXFirebaseHelper.LogFireBaseEvent("spend_virtual_currency", "chapter_played", "extreme");
                }
                else
                {
                    RALVENIXFirebaseHelper.LogFireBaseEvent("spend_virtual_currency", "chapter_played", "day");
                }
                // The trailing true appears only on the last call of each series: here for
                // spend_virtual_currency, and at coin_source below for chapter_unlock.
                RALVENIXFirebaseHelper.LogFireBaseEvent("spend_virtual_currency", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, true);

                //For Chapter_Unlock
                RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString().ToLower());
                if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy)
                {
                    RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString().ToLower());
                }
                else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme)
                {
                    RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "chapter_played", "extreme");
                }
                else
                {
                    RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "chapter_played", "day");
                }
                RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo);
                RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "source", "home_screen");
                RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "chapter_unlocked", ChapterToUnlock.ToString().ToLower());
                RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "action", "coins");
                RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "coins", chapter.ValueToUnlock);
                RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "coin_source", coinSource,true);
            }


            }
           else if (dialogInstance.DialogResult == DialogInstance.DialogResultType.No)
            {
           

            }
          

        }

    /// <summary>
    /// Logs that the popup opened for a locked chapter, then compares the current balance with
    /// ValueToUnlock; an equal balance counts as enough, so a balance of 500 against a price of 500
    /// gives ShowUnlocked.
    /// </summary>
    void CheckForChapterUnlocked()
    {
        if (!Singleton<GameManager>.Instance.Worlds.GetItem((int)ChapterToUnlock + 1).IsUnlocked)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock_screen_popup", "chapter_name", ChapterToUnlock.ToString().ToLower());
            if (ScoreManager.GetCoinBalance() >= chapter.ValueToUnlock)
            {
                ShowUnlocked();
            }
            else
            {
                ShowLocked();
            }
        }

    }

    /// <summary>
    /// Sets isWatchVideoforFreeDriveUnlock in shared state before the rewarded video starts;
    /// nothing is unlocked or counted here.
    /// </summary>
    void WatchVideoToUnlockChapter()
    {
        //Go to watch maxads -> free_ride unlock
        RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock_screen_popup", "action", "watch_video");
        RALVENIXGameConstants.isWatchVideoforFreeDriveUnlock = true;
        RALVENIXAdHelper.ShowRewardedVideo();
    } 
    /// <summary>
    /// Counts one watched video: FreeDriveUnlockVideoCounter drops by one. At zero or below, the
    /// chapter unlocks and the dialog closes; otherwise the button label is refreshed with the new
    /// remaining count.
    /// </summary>
    public void PopUpCloseAfterWatchAd()
    {
        RALVENIXGameConstants.FreeDriveUnlockVideoCounter--;

        RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "chapter_name", ChapterToUnlock.ToString().ToLower());
        RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "source", "watch_ads");
        // The video parameter is the number watched so far, FreeDriveUnlockVideoCount minus the
        // remaining counter; for example, a total of 3 with 1 left gives "2".
        RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "video", (RALVENIXGameConstants.FreeDriveUnlockVideoCount - RALVENIXGameConstants.FreeDriveUnlockVideoCounter).ToString());
        if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "chapter_played", ((ACADEMYDIFFICULTY)GameManager.Instance.Variables.GetInt("AcademyDifficulty").Value).ToString().ToLower());
        }
        else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "chapter_played", "extreme");
        }
        else
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "chapter_played", "day");
        }
        RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "current_level_played", RALVENIXGameConstants.CurrentLevelNumber, true);

        // Using <= rather than == also covers a counter that has already fallen below zero.
        if (RALVENIXGameConstants.FreeDriveUnlockVideoCounter <= 0)
        {
            // Unlocks and saves the same way as the coin path, but charges no coins.
            Singleton<GameFramework.GameStructure.GameManager>.Instance.Worlds.GetItem((int)ChapterToUnlock + 1).IsUnlocked = true;
            Singleton<GameFramework.GameStructure.GameManager>.Instance.Worlds.GetItem((int)ChapterToUnlock + 1).UpdatePlayerPrefs();
            Prime31.P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCHAPTERUNLOCKED + ChapterToUnlock.ToString(), true);
            PlayerPrefs.Save();

            //***************************FIREBASE********************************
            RALVENIXFirebaseHelper.UserProperty("unlock_" + ChapterToUnlock.ToString(), "1");
            RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString().ToLower());
            if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy)
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString().ToLower());
            }
            else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme)
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "chapter_played", "extreme");
            }
            else
            {
                RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "chapter_played", "day");
            }
            RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo);
            RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "source", "watch_ads");
            RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "chapter_unlocked", ChapterToUnlock.ToString().ToLower());
            RALVENIXFirebaseHelper.LogFireBaseEvent("chapter_unlock", "action", "video",true);
           // Closes the dialog through DoneNo; DoneCallback has no action for No, so no coins are
           // charged on this path.
           _popup.DoneNo();
        }
        else
        {
            // Exactly one remaining video gets a fixed English label, and every other count goes
            // through the localised WatchVideoButtonText.
            if(RALVENIXGameConstants.FreeDriveUnlockVideoCounter==1)
            {
                WatchVideoButton.GetComponentInChildren<UnityEngine.UI.Text>().text = string.Format("WATCH {0} AD TO UNLOCK OPEN WORLD" , RALVENIXGameConstants.FreeDriveUnlockVideoCounter);
            }
            else
            {
                WatchVideoButton.GetComponentInChildren<UnityEngine.UI.Text>().text = WatchVideoButtonText.FormatValue(RALVENIXGameConstants.FreeDriveUnlockVideoCounter);
            }            
        }
    }

    /// <summary>
    /// Only loads Menu; the shop view comes from the MainMenuState and _storepreference values
    /// written in DoneCallback before this call.
    /// </summary>
    void LoadShopMenu()
    {
        SceneManager.LoadScene("Menu");
    }
}
