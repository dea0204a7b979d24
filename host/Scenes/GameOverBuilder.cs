// Scene "GameOver": the end screen after a level, won or lost (GameOverManager): the win panel with its stars and message,
// the lose panel with the message of the cause, the buttons (next level / skip, replay, level select, home, free gifts,
// feedback), the cross-promotion or pack banner with its close, the XP bar (CalculateXP) and the chapter reward popup.
using GameFramework.Localisation.ObjectModel;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class GameOverBuilder
    {
        public static void Build()
        {
            var root = Ui.Canvas("GameOver");
            var over = root.AddComponent<GameOverManager>();

            var win = over.WinPanel = Ui.Panel(root, "WinPanel");
            over.WinStarText = Ui.Text(win, "Stars");
            over.WinMessageText = Ui.Text(win, "Message");
            over.WinStarMessages = new[] { Ui.Plain("1 STAR"), Ui.Plain("2 STARS"), Ui.Plain("3 STARS") };
            over.WinMessages = new[] { Ui.Plain("WANT TO TRY AGAIN?"), Ui.Plain("YOU CAN DO BETTER!"), Ui.Plain("WELL DONE!") };

            var lose = over.LosePanel = Ui.Panel(root, "LosePanel");
            over.LoseText = Ui.Text(lose, "Message");
            over.LoseMessage = Ui.Plain("LEVEL FAILED! YOUR CAR IS DAMAGED OR YOUR TIME IS UP.");
            over.PedestrainLoseMessage = Ui.Plain("OUCH! YOU HIT A PEDESTRIAN.");
            over.TrainsLoseMessage = Ui.Plain("OOPS! YOU MET WITH AN ACCIDENT.");
            over.FreeDriveLoseMessage = Ui.Plain("YOUR FREE DRIVE IS OVER.");

            // Outside the panels: on a loss after the set number of tries, Next (the skip) and the win's Replay show.
            var buttons = Ui.Panel(root, "Buttons");
            over.NextLevelButton = Ui.Label(Ui.Button(buttons, "Next", over.NextLevel), "");
            over.NextLevelButtonText = Ui.Plain("NEXT LEVEL");
            over.ContinueButtonText = Ui.Plain("CONTINUE");
            over.ReplayLevelWin = Ui.Label(Ui.Button(buttons, "Replay", over.Replay), "REPLAY");
            over.ReplayLevelLoseButton = Ui.Label(Ui.Button(buttons, "Retry", over.Replay), "RETRY");
            Ui.Button(buttons, "LevelSelect", over.OpenLevelSelect);
            Ui.Button(buttons, "Home", over.OpenHome);
            Ui.Button(buttons, "FreeGifts", over.OpenFreeGifts);
            Ui.Button(buttons, "Feedback", over.FeedbackButton);

            var feedback = over.FeedbackPanel = Ui.Panel(root, "FeedbackPanel", false);
            Ui.Text(feedback, "Text", "TELL US WHAT YOU THINK.");
            Ui.Button(feedback, "Close", () => feedback.SetActive(false));

            var xp = Ui.Panel(root, "XP");
            var calculate = xp.AddComponent<CalculateXP>();
            calculate.XPFillSlider = Ui.Slider(xp, "XPFillSlider", 0, 1);
            calculate.XPBarGlow = Ui.Panel(xp, "XPBarGlow", false);
            Ui.Text(xp, "SkillLevel").gameObject.AddComponent<ShowXPSkilllevel>();

            var yoyo = over.YoYoPanel = Ui.Panel(root, "YoYoPanel");
            over.yoyoRawImage = Ui.Panel(yoyo, "Banner").AddComponent<RawImage>();
            var play = Ui.Button(yoyo, "YoyoButton", over.Yoyo);
            over.yoyoButtonText = Ui.Text(play.gameObject, "Text");
            var close = Ui.Button(yoyo, "YoyoClose", () => yoyo.SetActive(false));
            close.onClick.AddListener(over.YoyoClose);

            var reward = Ui.Panel(root, "ChapterRewardPopup").AddComponent<ShowChapterRewardPopup>();
            reward.PopUp = Ui.Panel(reward.gameObject, "Panel", false);
            reward.KeysText = Ui.Text(reward.PopUp, "Keys");
            Ui.Button(reward.PopUp, "Close", reward.Close);
            // The banners' cache, kept through the run from the first end screen on (nothing earlier starts it).
            if (RALVENIXYoYocaching.yoyo == null) new GameObject("YoYoCaching").AddComponent<RALVENIXYoYocaching>();
        }


    }
}
