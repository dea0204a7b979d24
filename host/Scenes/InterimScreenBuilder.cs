// Scene "InterimScreen": the result screen after a win (InterimScreen): the level's coins and blueprints, the balance
// counting up (GameOverHandler, whose lose branch never runs here), the XP bar and the level-up panel with its bonus
// (InterimScreenXPManager), the double-coins or free-gift popup, the upsell pack popups, the chapter-unlocked, rate-us
// and free-drive popups, the new-car popup (NewCarUnlocked, which nothing in the code opens), Continue, Replay and the store.
using System.Reflection;
using GameFramework.Localisation.ObjectModel;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Builds the result screen on one canvas that carries InterimScreen, GameOverHandler and the
    /// XP manager together. Many children are shared between them: the same object can sit in a
    /// field of each.
    /// </summary>
    public static class InterimScreenBuilder
    {
        public static void Build()
        {
            var root = Ui.Canvas("InterimCanvas");
            // The XP manager first: the screen's Start reads whether its level-up panel is up.
            var xp = root.AddComponent<InterimScreenXPManager>();
            // Screen and handler sit on the same root, and the panels below fill fields of both.
            var screen = root.AddComponent<InterimScreen>();
            var handler = root.AddComponent<GameOverHandler>();

            screen.captionText = Ui.Text(root, "Caption");
            // The three captions are kept in the index order given here. Which index is shown is
            // up to InterimScreen.
            screen.StarCaptionText = new[] { Ui.Plain("WANT TO TRY AGAIN?"), Ui.Plain("YOU CAN DO BETTER!"), Ui.Plain("WELL DONE!") };
            handler.LevelStatusText = Ui.Text(root, "LevelStatus");
            handler.star = new GameObject[3];
            // Star1 to Star3 are each an Image object, and handler.star is sized for exactly these
            // three.
            for (int i = 0; i < 3; i++) handler.star[i] = Ui.Panel(root, "Star" + (i + 1)).AddComponent<Image>().gameObject;
            var coins = Ui.Panel(root, "Coins");
            screen.CoinsEarnedText = Ui.Text(coins, "CoinsEarned");
            screen.BluePrintEarnedText = Ui.Text(coins, "BlueprintsEarned");
            handler.bonusEarnedText = Ui.Text(coins, "Bonus");
            handler.coinBalance = Ui.Text(coins, "Balance");
            handler.gracePlayMsg = Ui.Text(coins, "GracePlayMessage");
            handler.coinsEarnedText = Ui.Text(coins, "LevelCoins");
            handler.rewardText = Ui.Text(coins, "Reward");
            handler.levelTimeText = Ui.Text(coins, "LevelTime");
            // Free drive's results, shown in that mode only.
            var freeDriveResults = handler.freeDriveButtonsPanel = Ui.Panel(root, "FreeDriveResults");
            handler.FreeDriveCoinsText = Ui.Text(freeDriveResults, "FreeDriveCoins");
            handler.ChallengeCoinsText = Ui.Text(freeDriveResults, "ChallengeCoins");
            handler.nightCoinsText = Ui.Text(freeDriveResults, "NightCoins");

            var bar = Ui.Panel(root, "XP");
            // The slider's range is 0 to 1, so the XP fill is set as a fraction of the bar.
            xp.XPFillSlider = Ui.Slider(bar, "XPFillSlider", 0, 1);
            xp.XPBarGlow = Ui.Panel(bar, "XPBarGlow", false);
            xp.XPLevelText = Ui.Text(bar, "XPLevel");
            var levelUp = xp.XPPanel = Ui.Panel(root, "XPPanel", false);
            Ui.Text(levelUp, "Title", "LEVEL UP!");
            Ui.Text(levelUp, "SkillLevel").gameObject.AddComponent<ShowXPSkilllevel>();
            xp.BonusCoinsText = Ui.Text(levelUp, "BonusCoins");
            // The OK button starts inactive and is stored in xp.okButton so the XP manager can
            // show it later. Clicking it calls xp.GiveBonus.
            var ok = Ui.Button(levelUp, "OkButton", xp.GiveBonus);
            ok.gameObject.SetActive(false);
            xp.okButton = ok.gameObject;
            levelUp.AddComponent<StartXPAnim>();
            // The particle object is a child of the level-up panel.
            levelUp.AddComponent<ParticleSpawner>().spawnedParticle = Ui.Panel(levelUp, "LevelUpParticles");

            var doubleCoins = screen.DoubleCoinPopUp = Ui.Panel(root, "DoubleCoinPopUp");
            Ui.Text(doubleCoins, "Text", "WATCH A VIDEO TO DOUBLE YOUR COINS");
            screen.DoubleCoinCollectButton = Ui.Button(doubleCoins, "WatchVideo", screen.WatchVideoToDoubleCoin).gameObject;
            // The collected text starts hidden, with only the WatchVideo button showing until the
            // coins are doubled.
            screen.DoubleCoinCollectedText = Ui.Text(doubleCoins, "Collected", "COINS DOUBLED!").gameObject;
            screen.DoubleCoinCollectedText.SetActive(false);
            var gift = screen.FreeGiftPopup = Ui.Panel(root, "FreeGiftPopup");
            Ui.Text(gift, "Text", "YOUR FREE GIFT IS READY");
            screen.FreeGiftCollectButton = Ui.Button(gift, "Collect", screen.CollectFreeReward).gameObject;
            screen.FreeGiftCollectedText = Ui.Text(gift, "Collected", "COLLECTED").gameObject;

            // The upsell popups: each pack's buy button one level below its popup, as the screen expects.
            var upsell = screen.comboPromoPopup = Ui.Panel(root, "UpsellPopups");
            // The descriptions are format strings holding {0} and {1} placeholders, handed to each
            // pack button as its DescriptionFormat in Upsell.
            Upsell(upsell, IAP_StorePacks.ALL_CARS_CHAPTERS_NOADS, "ALL {1} CARS, ALL CHAPTERS AND NO ADS");
            Upsell(upsell, IAP_StorePacks.ALL_CARS_NOADS, "ALL {1} CARS AND NO ADS");
            Upsell(upsell, IAP_StorePacks.NO_ADS, "NO MORE ADS");
            Upsell(upsell, IAP_StorePacks.COIN_PACK_1, "{0} COINS");

            var chapter = screen.chapterUnlockedPopup = Ui.Panel(root, "ChapterUnlockedPopup", false);
            screen.chapterUnlockPopupIcon = Ui.Panel(chapter, "Icon").AddComponent<Image>();
            screen.chapterUnlockedInfoText = Ui.Text(chapter, "Info");
            var driveNow = Ui.Button(chapter, "DriveNow", screen.ChapterUnlockPopupDriveNow);
            // The same DriveNow click runs ChapterUnlockPopupDriveNow and also hides the popup.
            driveNow.onClick.AddListener(() => chapter.SetActive(false));
            Ui.Button(chapter, "Close", () => chapter.SetActive(false));

            // screen.rateUsPanel and handler.RateUsPanel refer to the one panel built here.
            var rateUs = screen.rateUsPanel = handler.RateUsPanel = Ui.Panel(root, "RateUsPanel", false);
            Ui.Text(rateUs, "Text", "ENJOYING THE GAME? PLEASE RATE US.");
            Ui.Button(rateUs, "RateNow", handler.RateUsNow);
            Ui.Button(rateUs, "Later", handler.RateUsLater);

            var freeDrive = handler.FreeDrivePopUp = Ui.Panel(root, "FreeDrivePopUp", false);
            Ui.Text(freeDrive, "Text", "FREE DRIVE IS UNLOCKED!");
            Ui.Button(freeDrive, "DriveNow", handler.DriveNowFreeDrive);
            Ui.Button(freeDrive, "Later", handler.LaterFreeDrive);

            var buttons = Ui.Panel(root, "Buttons");
            // Continue is stored as handler.nextButton, but its click goes to
            // screen.ShowEndScreen.
            handler.nextButton = Ui.Button(buttons, "Continue", screen.ShowEndScreen).gameObject;
            Ui.Button(buttons, "Replay", screen.Replay);
            // The Store button carries two listeners: screen.OpenStore from Ui.Button, then
            // handler.OpenStore.
            Ui.Button(buttons, "Store", screen.OpenStore).onClick.AddListener(handler.OpenStore);
            handler.ComboButton = Ui.Panel(buttons, "ComboButton", false);
            // The combo button is typed as the combo purchase, with its price in a child text.
            handler.ComboButton.AddComponent<PurchaseButtons>().myType = PurchaseButtons.allPurchasableCars.combo;
            handler.ComboPrice = Ui.Text(handler.ComboButton, "Price");
            handler.noAdsButton = Ui.Panel(buttons, "NoAdsButton", false);
            handler.removeAdsValueIAP = Ui.Text(handler.noAdsButton, "Price");
            var garage = Ui.Button(buttons, "Garage", handler.Garage);
            handler.CarOnGarageBtn = Ui.Panel(garage.gameObject, "Car").AddComponent<Image>();
            Ui.Button(buttons, "Settings", handler.OpenSettings);
            var rate = Ui.Button(buttons, "Rate us Button", handler.RateUs).gameObject;
            rate.AddComponent<RateUsButton>();
            handler.RateUSButton = rate;

            // The new-car popup is built last, as its own root object outside InterimCanvas.
            NewCar(root);
        }

        static void Upsell(GameObject parent, IAP_StorePacks pack, string description)
        {
            // The popup is named after the enum member. For example, IAP_StorePacks.NO_ADS gives a
            // panel named "NO_ADS".
            var popup = Ui.Panel(parent, pack.ToString());
            var buy = Ui.Button(popup, "BuyButton").gameObject.AddComponent<IAPStorePackButton>();
            // _packToPurchase is private, so it is set by reflection. If the field were renamed,
            // GetField would return null and SetValue would throw.
            typeof(IAPStorePackButton).GetField("_packToPurchase", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(buy, pack);
            buy._DisplayText = Ui.Text(popup, "Name");
            buy._descriptionText = Ui.Text(popup, "Description");
            buy.DescriptionFormat = Ui.Plain(description);
            buy._IAPValue = Ui.Text(buy.gameObject, "Price");
            // _IAPValue and _buttonText refer to the same Price text under the buy button.
            buy._buttonText = buy._IAPValue;
            Ui.Button(popup, "Close", () => popup.SetActive(false));
        }

        // The new-car popup over the screen, kept inactive: its Start hides InterimCanvas and shows the car to buy; its Home goes
        // through the LevelEnd beside it.
        static void NewCar(GameObject root)
        {
            // The object is deactivated before any component is added, so their Awake and Start
            // wait until something activates it.
            var popup = new GameObject("NewCarUnlocked", typeof(RectTransform));
            popup.SetActive(false);
            popup.AddComponent<Canvas>();
            popup.AddComponent<LevelEnd>();
            var newCar = popup.AddComponent<NewCarUnlocked>();
            newCar.NewCarCoinsText = Ui.Text(popup, "Price");
            // DriveNow calls newCar.DriveNow and then newCar.OK.
            Ui.Button(popup, "DriveNow", newCar.DriveNow).onClick.AddListener(newCar.OK);
            Ui.Button(popup, "OK", newCar.OK);
            Ui.Button(popup, "Home", newCar.Home);
        }

    }
}
