// Scene "Rewards" (loaded over the Menu or a result screen): RewardInterface with its five boxes, the countdown with the
// "unlock now" video, the coins-won panel with "double it" and collect. Also what the Menu carries for the free gift and
// the hourly events (AddToMenu): the banner, the reward clock (RewardSystem), RewardButton, LevelProgrssionPanel,
// GameEventsManager.
using GameFramework.Localisation.ObjectModel;
using GameFramework.UI.Dialogs.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class RewardsBuilder
    {
        // The device setting that names the world clock RewardSystem reads (a file:// or loopback address answering
        // {"currentDateTime": "yyyy-MM-ddTHH:mm+zz:zz"}); without it RewardSystem uses the device's clock.
        public const string WorldClockSetting = "WorldClockURL";

        public static void Build()
        {
            AddRewardSystem();
            AddNoInternetDialog();
            var root = Ui.Canvas("RewardScreen");
            var ri = root.AddComponent<RewardInterface>();

            var screen = ri.RewardScreenPanel = Ui.Panel(root, "RewardScreenPanel");
            ri.Title = Ui.Text(screen, "Title", "FREE GIFT! OPEN A BOX");
            ri.BoxesPanel = Ui.Panel(screen, "Boxes");
            for (int i = 1; i <= 5; i++)
            {
                var box = Ui.Panel(ri.BoxesPanel, "Box" + i).AddComponent<RewardBox>();
                box.transform.position = new Vector3(i * 200, 0, 0);
                box.BoxButton = box.gameObject.AddComponent<Button>();
                box.BoxButton.onClick.AddListener(box.OpenBox);
            }
            ri.TimeRemainingPanel = Ui.Panel(screen, "TimeRemaining");
            Ui.Text(ri.TimeRemainingPanel, "Caption", "NEXT GIFT IN");
            ri.TimerText = Ui.Text(ri.TimeRemainingPanel, "Timer");
            ri.CollectNowButton = Ui.Label(Ui.Button(screen, "UnlockNowButton", ri.WatchVideoToResetRewardTimer), "UNLOCK NOW: WATCH A VIDEO");

            var won = ri.CoinsWonPanel = Ui.Panel(root, "CoinsWonPanel", false);
            ri.BoxWon = Ui.Panel(won, "BoxWon").AddComponent<Image>();
            ri.CoinsWonCaptionText = Ui.Text(won, "Caption");
            ri.CoinsWon = Ui.Text(won, "CoinsWon");
            Ui.Text(won, "BalanceCaption", "COINS");
            ri.TotalCoinsDisplay = Ui.Text(won, "Balance");
            ri.DoubleItButton = Ui.Label(Ui.Button(won, "DoubleItButton", ri.WatchVideoToDoubleCoins), "DOUBLE IT: WATCH A VIDEO");
            Ui.Label(Ui.Button(won, "CollectButton", ri.CloseCoinsWonPanel), "COLLECT");
            ri.YouWonCoinsText = new LocalisableText(false, "YOU WON");
            ri.TotalCoinsWonText = new LocalisableText(false, "TOTAL COINS WON");
            Ui.Button(root, "CloseButton", ri.Goback);
        }

        // The reward clock, a singleton kept through the run: the first scene that has it keeps it (its later copies go).
        public static void AddRewardSystem()
        {
            var rs = new GameObject("RewardSystem").AddComponent<RewardSystem>();
            rs.worldClockUrl = PlayerPrefs.GetString(WorldClockSetting, string.Empty);
            rs.useWorldClockApi = rs.worldClockUrl.Length > 0;
        }

        // The hourly events with their data, a singleton kept through the run as well.
        public static void AddGameEventsManager()
        {
            var manager = new GameObject("GameEvents").AddComponent<GameEventsManager>();
            manager.eventsData = ScriptableObject.CreateInstance<GameEventsData>();
            manager.eventsData.txtCD = Resources.Load<TextAsset>("HourlyGameEvents");
        }

        // The DialogManager that shows RewardButton's and RewardInterface's "NoInternetPopup" when offline.
        static void AddNoInternetDialog()
        {
            new GameObject("DialogManager").AddComponent<DialogManager>();
            Engine.RegisterPrefab("NoInternetPopup", () => Ui.Dialog("NoInternetPopup"));
        }

        // The Menu's part: the banner, the free-gift button with its countdown (top bar) and the progression panel, whose
        // claim button opens the Rewards tab.
        public static void AddToMenu(GameObject canvas, GameObject topBar, MenuBottomToggle bottom)
        {
            AddNoInternetDialog();
            canvas.AddComponent<ShowHideAdbanner>();
            var button = Ui.Button(topBar, "RewardButton").gameObject.AddComponent<RewardButton>();
            button.timer = Ui.Text(button.gameObject, "Timer");
            button.blip = Ui.Panel(button.gameObject, "Blip").AddComponent<Image>();

            var panel = Ui.Panel(canvas, "LevelProgrssionPanel").AddComponent<LevelProgrssionPanel>();
            panel.FreeGiftPanel = Ui.Panel(panel.gameObject, "FreeGiftPanel");
            Toggle rewardsTab = bottom.Toggles[(int)MENUSTATE.Rewards];
            panel.ClaimButton = Ui.Label(Ui.Button(panel.FreeGiftPanel, "ClaimButton", () => rewardsTab.OnPointerClick(null)), "CLAIM FREE GIFT").gameObject;
            panel.CollectedText = Ui.Text(panel.FreeGiftPanel, "CollectedText", "FREE GIFT COLLECTED").gameObject;

            AddRewardSystem();
            AddGameEventsManager();
        }

    }
}
